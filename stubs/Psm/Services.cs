// Stand-in for the SDK's in-app purchase dialog (Sce.PlayStation.Core.Services), a billing service
// that cannot be had here. It answers unpaid: a purchase is never charged and finishes Canceled.
// The products come from the app's own /Application/app.xml. Each operation is Running until the
// next UI frame, then finishes with its result and its effect on the products.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.HighLevel.UI;

namespace Sce.PlayStation.Core.Services
{
	public enum InAppPurchaseCommand { None, GetProductInfo, GetTicketInfo, Purchase, Consume }
	public enum InAppPurchaseTicketType { Normal, BasedOnConsuming }

	public class InAppPurchaseProduct
	{
		public string Label { get; internal set; }
		public string Name { get; internal set; }
		public InAppPurchaseTicketType TicketType { get; internal set; }
		public int ConsumableTicketCount { get; internal set; }
		public bool IsTicketValid { get { return ConsumableTicketCount > 0; } }
	}

	public class InAppPurchaseProductList
	{
		internal readonly List<InAppPurchaseProduct> products = new List<InAppPurchaseProduct>();
		public InAppPurchaseProduct this[int index] { get { return products[index]; } }
		public InAppPurchaseProduct this[string label] { get { return products.Find(p => p.Label == label); } }
	}

	public class InAppPurchaseDialog
	{
		const string AppFile = "/Application/app.xml";
		readonly InAppPurchaseProductList productList = new InAppPurchaseProductList();
		CommonDialogState state = CommonDialogState.None;
		int startFrame;
		Func<CommonDialogResult> operation;
		/// <summary>Set only by a test's own call: purchases are charged and grant one unused ticket.</summary>
		internal bool charges;

		public InAppPurchaseDialog()
		{
			foreach (XElement product in XDocument.Load(AppFile).Descendants("product")) {
				productList.products.Add(new InAppPurchaseProduct {
					Label = (string)product.Attribute("label"),
					Name = (string)product.Element("name"),
					TicketType = (string)product.Attribute("type") == "consumable" ? InAppPurchaseTicketType.BasedOnConsuming : InAppPurchaseTicketType.Normal
				});
			}
		}

		/// <summary>
		/// Here an operation finishes only when State is read: the first read after UISystem.Frame
		/// has moved on runs the operation and applies its effect. The SDK's dialog finishes
		/// through the store service on its own.
		/// </summary>
		public CommonDialogState State
		{
			get
			{
				if (state == CommonDialogState.Running && UISystem.Frame != startFrame) {
					Result = operation();
					state = CommonDialogState.Finished;
				}
				return state;
			}
		}

		public CommonDialogResult Result { get; private set; }
		public InAppPurchaseCommand Command { get; private set; }
		public bool IsProductInfoComplete { get; private set; }
		public bool IsTicketInfoComplete { get; private set; }
		public InAppPurchaseProductList ProductList { get { return productList; } }

		public void GetProductInfo()
		{
			Start(InAppPurchaseCommand.GetProductInfo, () => { IsProductInfoComplete = true; return CommonDialogResult.Ok; });
		}

		public void GetTicketInfo()
		{
			Start(InAppPurchaseCommand.GetTicketInfo, () => { IsTicketInfoComplete = true; return CommonDialogResult.Ok; });
		}

		public void Purchase(string label)
		{
			Start(InAppPurchaseCommand.Purchase, () => {
				if (!charges) return CommonDialogResult.Canceled;
				productList[label].ConsumableTicketCount++;
				return CommonDialogResult.Ok;
			});
		}

		public void Consume(string label)
		{
			Start(InAppPurchaseCommand.Consume, () => {
				InAppPurchaseProduct product = productList[label];
				if (!product.IsTicketValid) return CommonDialogResult.Error;
				product.ConsumableTicketCount--;
				return CommonDialogResult.Ok;
			});
		}

		void Start(InAppPurchaseCommand command, Func<CommonDialogResult> operation)
		{
			if (State == CommonDialogState.Running) throw new InvalidOperationException("the dialog is running");
			Command = command;
			this.operation = operation;
			startFrame = UISystem.Frame;
			state = CommonDialogState.Running;
		}
	}
}
