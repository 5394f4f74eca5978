/*
 * Drives the platform in-app purchase dialog as a polled state machine and mirrors its results
 * into the game's coin and ticket stocks. UpdateDialog loads product and ticket info in Start,
 * then idles in Ready. Purchase and ConsumeTicket start a dialog operation, record the product's
 * ticket state through CheckActionStart, and switch to Action. When the operation ends,
 * CheckActionResult compares that record with fresh ticket info to decide success. A consume
 * credits stock before the dialog runs, and reaching Stop with that credit unconfirmed rolls it
 * back.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Services;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.Core.Audio;

public class ShopLogic
{
	//商品のリスト
	public InAppPurchaseDialog dialog;
	/// <summary>
	/// CheckActionStart captures the pending command here. CheckActionResult resets it to None as
	/// soon as it reads it, so each result is judged only once.
	/// </summary>
	public InAppPurchaseCommand actionCommand;
	/// <summary>
	/// This is true while a dialog operation is outstanding. UpdateDialog returns early until the
	/// dialog stops Running.
	/// </summary>
	public bool dialogIsBusy;
	public DialogSequence dialogSequence;

	//選択した商品
	string actionLabel;
	//チケット処理OK
	bool actionTicketIsOK;
	//所持チケットの数
	int actionTicketCount;

	//init
	public string selectLabel;

	/// <summary>
	/// isSaved marks stock credited before confirmation, and isRollBacked marks that credit as
	/// undone. Together they make the Stop state roll back at most once per save.
	/// </summary>
	private bool isSaved = false;
	private bool isRollBacked = false;

	public enum DialogSequence
	{
		Stop,
		Start,
		Ready,
		Action
	}

	public ShopLogic()
	{
		dialog = new InAppPurchaseDialog();
		dialogSequence = DialogSequence.Stop;
		dialogIsBusy = false;

		InitParam();
	}

	public void InitParam()
	{
		// The constructor ends here with the sequence at Start, so the first UpdateDialog begins
		// fetching product info.
		dialogSequence = DialogSequence.Start;
		dialogIsBusy = false;
		selectLabel = string.Empty;
		isSaved = false;
		isRollBacked = false;
	}


	public void UpdateDialog()
	{
		bool hasFinished = false;

		// dialog is busy
		if (dialogIsBusy)
		{
			if (dialog.State == CommonDialogState.Running) return; // Waiting!
			dialogIsBusy = false;
			// hasFinished is true only on the one call after an operation ends, so the result
			// checks below run once per operation.
			hasFinished = true; // Finished!
		}

		switch (dialogSequence)
		{
			case DialogSequence.Stop:
				if (isSaved && !isRollBacked)
				{
					// Stop follows both failure and cancel. A consume that credited stock and was
					// never confirmed is reverted here.
					RollBackData(selectLabel);
				}

				break;

			case DialogSequence.Start:
				if (hasFinished)
				{
					// Any non-Ok result from the info fetch started on an earlier pass ends the
					// session with a connection message.
					if (dialog.Result != CommonDialogResult.Ok)
					{
						if (Language.CheckLanguage())
						{
							new MyStoreMessage("Not available. Please check the signal state.");
						}
						else
						{
							new MyStoreMessage("利用できません。通信状態を確認してください。");
						}

						dialogSequence = DialogSequence.Stop;
						return;
					}
				}

				// Product info, then ticket info, are fetched one operation at a time. Each sets
				// busy, and this case runs again once that operation ends.
				if (!dialog.IsProductInfoComplete)
				{
					dialog.GetProductInfo();
					dialogIsBusy = true;
				}
				else if (!dialog.IsTicketInfoComplete)
				{
					dialog.GetTicketInfo();
					dialogIsBusy = true;
				}
				else
				{
					// Once both are loaded, a command left pending by an Action that fell back to
					// Start is judged here. Otherwise actionCommand is None and the call returns
					// at once.
					CheckActionResult(); //チケット情報でまず一度判別
					if (dialogSequence == DialogSequence.Stop) return; //一度でクローズしている場合は復帰する

					dialogSequence = DialogSequence.Ready;
				}
				break;

			case DialogSequence.Action:
				if (hasFinished)
				{
					// Ticket(使い捨て、サブスク)を伴うアクションの場合、チケット情報を再ロード			
					if (dialog.IsTicketInfoComplete)
					{
						CheckActionResult(); //チケット情報を貰ってから最終判定

						//おわり
						if (dialogSequence != DialogSequence.Stop)
						{
							dialogSequence = DialogSequence.Ready;
						}
					}
					else
					{
						// Ticket info was not complete after the operation, so Start reloads it
						// and judges the pending command there.
						dialogSequence = DialogSequence.Start; //デバッグウィンドウを閉じる時にデータがリワインドするので再ロード
					}
				}
				break;

			case DialogSequence.Ready:
				break;
		}
	}

	public void ConsumeTicket()
	{
		// The limit check runs before anything is credited, so a blocked consume changes neither
		// the stock nor the dialog.
		if (CheckLimit()) return;

		isRollBacked = false;
		//Save to player data.
		SavePurchaseInfo();

		try
		{
			dialog.Consume(selectLabel);
			dialogSequence = DialogSequence.Action;
			dialogIsBusy = true;

			CheckActionStart(getIndex(selectLabel));
		}
		catch (Exception ex)
		{
			new MyStoreMessage("ConsumeError");
			Console.WriteLine(ex);
			// isSaved is still set at this point, so the next UpdateDialog in Stop takes back the
			// credit made just above.
			dialogSequence = DialogSequence.Stop;
		}
	}

	private void SavePurchaseInfo()
	{
		// Labels starting with C credit coins and labels starting with T credit tickets. isSaved
		// is set either way.
		if (selectLabel.StartsWith("C"))
		{
			App.game.stockCoin.PurchaseCoin(getCoinVolume(selectLabel));
			Game.userBasicInfo.Save();
		}
		else if (selectLabel.StartsWith("T"))
		{
			App.game.stockTicket.PurchaseTicket(getTicketVolume(selectLabel));
			Game.userBasicInfo.Save();
		}
		isSaved = true;
	}

	public void CheckActionResult()
	{
		// アクションの結果を確認
		var command = actionCommand;
		actionCommand = InAppPurchaseCommand.None;
		if (command == InAppPurchaseCommand.None) return;
		var product = dialog.ProductList[actionLabel];
		//チケットを使うかどうか.
		bool useTicket = product.TicketType == InAppPurchaseTicketType.BasedOnConsuming;
		// A consumable product counts its tickets when valid, any other product counts 1 when
		// valid, and an invalid product counts 0.
		int actionTicketOKCount = actionTicketIsOK ? (useTicket ? actionTicketCount : 1) : 0;
		int ticketOKCount = product.IsTicketValid ? (useTicket ? product.ConsumableTicketCount : 1) : 0;
		bool isPurchase = command == InAppPurchaseCommand.Purchase;
		// delta is the change in the direction the command should move. A purchase that takes a
		// consumable from 2 to 3 tickets gives 3 − 2 = 1, and a consume from 3 to 2 gives 3 − 2 =
		// 1. Zero or less means the operation did not take effect.
		int delta = isPurchase ? ticketOKCount - actionTicketOKCount : actionTicketOKCount - ticketOKCount;

		var isEnglishMessage = Language.CheckLanguage();

		var processText = isPurchase ? "purchase" : "use";
		if (!isEnglishMessage)
		{
			processText = isPurchase ? "購入" : "使用";
		}

		if (dialog.Result != CommonDialogResult.Canceled)
		{
			if (delta > 0)
			{
				selectLabel = product.Label; //RollBack用

				//個人情報への保存がまだの場合はここで保存を行う
				if (!isSaved && !isPurchase)
				{
					// This saves a confirmed consume that was not already saved. Purchases are not
					// credited in this method.
					SavePurchaseInfo();
				}

				if (isPurchase)
				{
					if (isEnglishMessage)
					{
						new MyStoreMessageSuccess("You purchased " + product.Name + "." + Environment.NewLine + "Do you want to use now?" + Environment.NewLine + Environment.NewLine +
					    getRestCountMessage(selectLabel), MyStoreMessageSuccess.DialogCase.Purchased);
					}
					else
					{
						new MyStoreMessageSuccess(product.Name + " を" + processText + "しました。" + Environment.NewLine + "すぐに使用しますか？" + Environment.NewLine + Environment.NewLine +
						getRestCountMessage(selectLabel), MyStoreMessageSuccess.DialogCase.Purchased);
					}
				}
				else
				{
					if (isEnglishMessage)
					{
						new MyStoreMessageSuccess("Used " + product.Name + "." + Environment.NewLine + Environment.NewLine +
						getRestCountMessage(selectLabel, true), MyStoreMessageSuccess.DialogCase.Consumed);
					}
					else
					{
						new MyStoreMessageSuccess(product.Name + " を" + processText + "しました。" + Environment.NewLine + Environment.NewLine +
						getRestCountMessage(selectLabel, true), MyStoreMessageSuccess.DialogCase.Consumed);
					}
					// Clearing isSaved after a confirmed consume keeps the Stop state from rolling
					// the credit back.
					isSaved = false;
				}
			}
			else
			{
				// During Start, a delta of zero or less ends the session without a failure
				// message.
				if (dialogSequence == DialogSequence.Start)
				{
					// 項目の取得が終わっていない場合はこのゲーム上のDialogを終わらせる
					dialogSequence = DialogSequence.Stop;
					return;
				}

				if (isEnglishMessage)
				{
					new MyStoreMessage("You failed to " + processText + " " + product.Name);
				}
				else
				{
					new MyStoreMessage(product.Name + " の" + processText + "に失敗しました。");
				}

				dialogSequence = DialogSequence.Stop;
			}
		}
		else
		{
			if (isEnglishMessage)
			{
				if (isPurchase)
				{
					new MyStoreMessage("Purchase of " + product.Name + " has been canceled.");
				}
				else
				{
					new MyStoreMessage("The use of " + product.Name + " has been canceled.");
				}
			}
			else
			{
				new MyStoreMessage(product.Name + " の" + processText + "をキャンセルしました。");
			}
			dialogSequence = DialogSequence.Stop;
		}
	}


	public void CheckActionStart(int index)
	{
		// ダイアログの処理が終了したときの値を控えておく
		var product = dialog.ProductList[index];
		// These values are recorded right after the dialog call returns and serve as the
		// before-state that CheckActionResult compares against.
		actionCommand = dialog.Command;
		actionLabel = product.Label;
		actionTicketIsOK = product.IsTicketValid;
		actionTicketCount = product.ConsumableTicketCount;


	}

	public void RollBackData(string selectLabel)
	{
		if (selectLabel.StartsWith("C"))
		{
			// A negative amount passed to PurchaseCoin subtracts what SavePurchaseInfo added, for
			// example −300 for C00002.
			App.game.stockCoin.PurchaseCoin(-1 * getCoinVolume(selectLabel));
			Game.userBasicInfo.Save();
		}
		else if (selectLabel.StartsWith("T"))
		{
			App.game.stockTicket.PurchaseTicket(-1 * getTicketVolume(selectLabel));
			Game.userBasicInfo.Save();
		}
		isRollBacked = true;
	}

	public void PurchaseCheck()
	{
		// If unused consumable tickets remain, the player is asked whether to use them or buy
		// more; with none left, the purchase starts directly.
		int consumableTicketCount = dialog.ProductList[getIndex(selectLabel)].ConsumableTicketCount;
		if (consumableTicketCount != 0)
		{
			if (Language.CheckLanguage())
			{
				new MyStoreMessageSuccess("Unused " + dialog.ProductList[getIndex(selectLabel)].Name + " has " + consumableTicketCount + "." + Environment.NewLine +
					"Are you sure to use " + dialog.ProductList[getIndex(selectLabel)].Name + "?" + Environment.NewLine +
					"Or do you want to purchase an additional?" + Environment.NewLine + Environment.NewLine +
				    getRestCountMessage(selectLabel), MyStoreMessageSuccess.DialogCase.PurchaseOrConsume);
			}
			else
			{
				new MyStoreMessageSuccess("未使用の" + dialog.ProductList[getIndex(selectLabel)].Name + "が" + consumableTicketCount + "つあります。" + Environment.NewLine +
					dialog.ProductList[getIndex(selectLabel)].Name + "を使用しますか？" + Environment.NewLine +
					"それとも追加で購入しますか？" + Environment.NewLine + Environment.NewLine +
					getRestCountMessage(selectLabel), MyStoreMessageSuccess.DialogCase.PurchaseOrConsume);
			}
		}
		else
		{
			Purchase();
		}
	}

	public void Purchase()
	{
		// CheckLimit(true) uses the buy wording and blocks a purchase that would push stock past
		// its limit.
		if (CheckLimit(true))
		{
			return;
		}

		try
		{
			dialog.Purchase(dialog.ProductList[getIndex(selectLabel)].Label);
			dialogSequence = DialogSequence.Action;
			dialogIsBusy = true;

			CheckActionStart(getIndex(selectLabel));
		}
		catch (Exception ex)
		{
			new MyStoreMessage("PurchaseError");
			Console.WriteLine(ex);
			dialogSequence = DialogSequence.Stop;
		}
	}

	public bool CheckLimit(bool isPurchasing = false)
	{
		bool result = false;

		//チケット所持数チェック
		if (Language.CheckLanguage())
		{
			string actionMsg = isPurchasing ? "buy" : "use";

			if (selectLabel.StartsWith("C"))
			{
				// isLimit receives the stock as it would be after the action: 900 coins plus
				// C00002's 300 passes 1200. Labels that start with neither C nor T are not
				// blocked.
				if (App.game.stockCoin.isLimit(getCoinVolume(selectLabel) + App.game.stockCoin.Stock))
				{
					new MyStoreMessage("You can not " + actionMsg + "," + Environment.NewLine + "For more than maximum that can be held." + Environment.NewLine + "(Max." + App.game.stockCoin.stockLimit + ")");
					result = true;
				}
			}
			else if (selectLabel.StartsWith("T"))
			{
				if (App.game.stockTicket.isLimit(getTicketVolume(selectLabel) + App.game.stockTicket.ticket))
				{
					new MyStoreMessage("You can not " + actionMsg + "," + Environment.NewLine + "For more than maximum that can be held." + Environment.NewLine + "(Max." + App.game.stockTicket.ticketLimit + ")");
					result = true;
				}
			}
		}
		else
		{
			string actionMsg = isPurchasing ? "購入" : "使用";

			if (selectLabel.StartsWith("C"))
			{
				if (App.game.stockCoin.isLimit(getCoinVolume(selectLabel) + App.game.stockCoin.Stock))
				{
					new MyStoreMessage("保持できる最大数(" + App.game.stockCoin.stockLimit + "枚)を超えるため、" + actionMsg + "できません。");
					result = true;
				}
			}
			else if (selectLabel.StartsWith("T"))
			{
				if (App.game.stockTicket.isLimit(getTicketVolume(selectLabel) + App.game.stockTicket.ticket))
				{
					new MyStoreMessage("保持できる最大数(" + App.game.stockTicket.ticketLimit + "個)を超えるため、" + actionMsg + "できません。");
					result = true;
				}
			}
		}

		return result;
	}

	private int getCoinVolume(string label)
	{
		//ラベルからボリューム取得
		int volume = 0;
		// Unlisted labels yield 0, so crediting, rollback and limit checks add nothing for them.
		switch (label)
		{
			case "C00001": volume = 100; break;
			case "C00002": volume = 300; break;
			case "C00003": volume = 500; break;
			case "C00004": volume = 1000; break;
		}
		return volume;
	}

	private int getTicketVolume(string label)
	{
		//ラベルからボリューム取得
		int volume = 0;
		switch (label)
		{
			case "T00001": volume = 1; break;
			case "T00002": volume = 3; break;
			case "T00003": volume = 6; break;
			case "T00004": volume = 14; break;
		}
		return volume;
	}

	private int getIndex(string label)
	{
		//ラベルからIndex取得
		int index = 0;
		// C labels map to positions 0–3 and T labels to 4–7 in dialog.ProductList. Any other label
		// falls to 0, the same slot as C00001.
		switch (label)
		{
			case "C00001": index = 0; break;
			case "C00002": index = 1; break;
			case "C00003": index = 2; break;
			case "C00004": index = 3; break;
			case "T00001": index = 4; break;
			case "T00002": index = 5; break;
			case "T00003": index = 6; break;
			case "T00004": index = 7; break;
		}
		return index;
	}

	private string getRestCountMessage(string selectLabel, bool isConsumed = false)
	{
		var result = string.Empty;
		var restCount = 0;

		if (Language.CheckLanguage())
		{
			if (selectLabel.StartsWith("C"))
			{
				restCount = App.game.stockCoin.Stock;
				// When not consumed, the count shown is the projected one: 250 with C00003 shows
				// 750.
				if (!isConsumed)
				{
					result = "After use the number of ";
					restCount = restCount + getCoinVolume(selectLabel);
				}
				else
				{
					result = "The number of ";
				}

				result = result + "Melletra Cookie " + restCount.ToString() + ".";
			}
			else if (selectLabel.StartsWith("T"))
			{
				restCount = App.game.stockTicket.ticket;
				if (!isConsumed)
				{
					result = "After use the number of ";
					restCount = restCount + getTicketVolume(selectLabel);
				}
				else
				{
					result = "The number of ";
				}

				result = result + "Hustling Melletra " + restCount.ToString() + ".";
			}
		}
		else
		{
			if (selectLabel.StartsWith("C"))
			{
				restCount = App.game.stockCoin.Stock;
				// The Japanese text has no prefix in the consumed case and shows only the count.
				if (!isConsumed)
				{
					result = "使用後の";
					restCount = restCount + getCoinVolume(selectLabel);
				}

				result = result + "どーもクッキーの枚数　" + restCount.ToString() + "枚";
			}
			else if (selectLabel.StartsWith("T"))
			{
				restCount = App.game.stockTicket.ticket;
				if (!isConsumed)
				{
					result = "使用後の";
					restCount = restCount + getTicketVolume(selectLabel);
				}

				result = result + "ハッスルどーもの数　" + restCount.ToString() + "個";
			}
		}

		return result;
	}


}
