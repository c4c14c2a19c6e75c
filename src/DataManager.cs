/*
 * Keeps one PlayerData in memory, loads it from an XML file under the persistent data path when
 * the component starts, and writes it back when asked. A debug GUI can add a role with a random
 * name, save, show the role count, or quit. Saving serializes PlayerData to a UTF-8 XML string in
 * memory and then replaces the file. Loading reads the whole file and deserializes it, and falls
 * back to a fresh PlayerData if parsing throws.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO; //使用到StreamWriter
using System.Xml.Serialization; //使用到System.Xml.Serialization

//创建游戏保存数据类
public class DataManager : MonoBehaviour
{
	/// <summary>
	/// Starts as an empty PlayerData so the GUI works even when no save file exists; LoadData
	/// replaces this instance when a file is found.
	/// </summary>
	public PlayerData gamePlayerData = new PlayerData();
	private string LabelInfo = string.Empty;
	// Use this for initialization
	void Start () 
	{
		LoadData();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	private string GetRandomName()
	{
		string name = string.Empty;
		// With int arguments Random.Range excludes the upper bound, so index is 0 to 4 and every
		// case below can be chosen.
		int index = UnityEngine.Random.Range(0, 5);
		switch(index)
		{
		case 0:
			name = "Avery";
			break;
		case 1:
			name = "Blake";
			break;
		case 2:
			name = "Casey";
			break;
		case 3:
			name = "Drew";
			break;
		case 4:
			name = "Emery";
			break;
		}

		return name;
	}

	void OnGUI()
	{
		if (GUI.Button(new Rect(20, 20, 200, 50), "Add Data"))
		{
			gamePlayerData.BuyRole(GetRandomName());
		}

		if (GUI.Button(new Rect(20, 120, 200, 50), "Save Data"))
		{
			SaveData();
		}

		if (GUI.Button(new Rect(20, 220, 200, 50), "Find Data"))
		{
			List<RoleInfo> roleList = gamePlayerData.GetPlayerRoleList();
			// A null list is shown as a count of zero.
			if (roleList != null)
			{
				LabelInfo = "PlayerRoleList is :" + roleList.Count;
			}
			else
			{
				LabelInfo = "PlayerRoleList is :0";
			}
		}

		if (GUI.Button(new Rect(20, 320, 200, 50), "Exit"))
		{
			Application.Quit();
		}

		GUI.Label(new Rect(300, 20, 300, 20), LabelInfo);
	}

	/**
	 * 保存数据到XML中
	 * */
	public void SaveData()
	{
		String XmlizedString = SerializeObject(gamePlayerData);

		StreamWriter sw;
		FileInfo saveFile = new FileInfo(Application.persistentDataPath + "\\saveData.xml");
		if (!saveFile.Exists)
		{
			sw = saveFile.CreateText();
		}
		else
		{
			// Deleting and recreating the file means it holds only the new XML, with no bytes left
			// over from a longer earlier save.
			saveFile.Delete();
			sw = saveFile.CreateText();
		}

		sw.Write(XmlizedString);
		sw.Close();
		return;
	}
	
	/**
	 * 从XLM中加载数据
	 * */
	public void LoadData()
	{
		if (!File.Exists(Application.persistentDataPath + "\\saveData.xml"))
		{
			Debug.Log("saveData is not Exists, create new saveData and Init!");
		}
		else
		{
			// The out parameter replaces gamePlayerData with a new object, so anything still
			// holding the old instance does not see the loaded data.
			ParsingSaveData(out gamePlayerData, Application.persistentDataPath + "\\saveData.xml");
			Debug.Log("saveData is Exists, load and parse!");
		}
	}

	private void ParsingSaveData(out PlayerData data, String fileName)
	{
		StreamReader reader = File.OpenText(fileName);
		string xml = reader.ReadToEnd();
		reader.Close();

		data = (PlayerData)DeserializeObject(xml);
	}

	// ---------------------------------下面两个方法用于xml文档和string互换，使用UTF8编码格式-------------------------
	//序列化函数，此函数将一个object对象序例化成一个string类型
	private string SerializeObject(object pObject)
	{
		string XmlizedString = null;
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		XmlSerializer xs = new XmlSerializer(typeof(PlayerData));
		System.Xml.XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
		memoryStream = (System.IO.MemoryStream)xmlTextWriter.BaseStream; //这两步是将一个XML字符串生成在内存中，一种特殊的文件方式，而此种方式用StreamReader()是找不到此文件的
		XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray()); //将刚才生成的临时XML内存字符，赋值给XmlizedString
		return XmlizedString;
	}

	//反序列化函数，此函数将一个string类型序列化成object类型。(!!!反序列化的结果一定要强制转化才能赋值给相应对象)
	private object DeserializeObject(string pXmlizedString)
	{
		try
		{
			XmlSerializer xs = new XmlSerializer(typeof(PlayerData));
			MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
			System.Xml.XmlTextWriter xmlTextWriter = new System.Xml.XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
			System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(memoryStream);
			// A malformed or empty file makes Deserialize throw, and the catch below handles it.
			return xs.Deserialize(xmlReader);
		}
		catch (Exception e)
		{
			Debug.Log("file is bad,you must delete file and create new empty save file!");
			
			// An empty PlayerData here means a corrupt save starts a new game; the bad file stays
			// on disk until the next SaveData replaces it.
			return new PlayerData();
		}
	}

	//byte[]转换字符串函数
	private string UTF8ByteArrayToString(byte[] characters)
	{
		System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
		return encoding.GetString(characters);
	}

	//字符串转换byte[]自己函数
	private byte[] StringToUTF8ByteArray(string pXmlString)
	{
		System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
		return encoding.GetBytes(pXmlString);
	}
}
