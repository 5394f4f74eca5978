using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using ObteVia;

/// <summary>
/// モンスター図鑑の一件
/// </summary>
public class UserDictionaly
{
	public int Id;
	public bool Possession;
	public bool IsNew;
}

public class UserCollection
{
	public List<UserDictionaly> UserDictionaryList = new List<UserDictionaly>();
}

/// <summary>
/// モンスター図鑑の所持情報: kept in /Documents as XML.
/// </summary>
public class UserData
{
	const string DICTIONARY_FILE = "/Documents/dictionary.xml";
	const int monsterCount = 39;
	static Random random = new Random();

	public UserCollection userCollection;

	public void LoadUserDictionary()
	{
		if (File.Exists(DICTIONARY_FILE)) {
			using (var stream = File.OpenRead(DICTIONARY_FILE)) {
				userCollection = (UserCollection)new XmlSerializer(typeof(UserCollection)).Deserialize(stream);
			}
			return;
		}
		// 初回: 39体とも未所持
		userCollection = new UserCollection();
		for (int id = 1; id <= monsterCount; id++) {
			userCollection.UserDictionaryList.Add(new UserDictionaly { Id = id });
		}
	}

	public void SaveUserDictionary(UserCollection collection)
	{
		using (var stream = File.Create(DICTIONARY_FILE)) {
			new XmlSerializer(typeof(UserCollection)).Serialize(stream, collection);
		}
	}

	/// <summary>
	/// True while a collected monster is still new.
	/// </summary>
	public bool CheckCollection()
	{
		foreach (UserDictionaly item in userCollection.UserDictionaryList) {
			if (item.Possession && item.IsNew) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The monster's page is about to open, so it is no longer new.
	/// </summary>
	public UserDictionaly GetMonsterInfo(int id)
	{
		UserDictionaly item = userCollection.UserDictionaryList.Find(d => d.Id == id);
		item.IsNew = false;
		return item;
	}

	/// <summary>
	/// A monster coin's drop: picks a monster (with onlyNew one not collected yet, while any remain).
	/// A monster not collected before is saved as new and popped up while the game pauses.
	/// </summary>
	public void CollectMonster(bool onlyNew)
	{
		List<UserDictionaly> candidates = userCollection.UserDictionaryList.FindAll(d => !onlyNew || !d.Possession);
		if (candidates.Count == 0) {
			candidates = userCollection.UserDictionaryList;
		}
		UserDictionaly item = candidates[random.Next(candidates.Count)];
		if (item.Possession) {
			return;
		}
		item.Possession = true;
		item.IsNew = true;
		SaveUserDictionary(userCollection);

		App.isGamePause = true;
		new DictionaryDetailDialog(item.Id - 1).Show();
	}
}
