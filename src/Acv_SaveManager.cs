/*
 * Static helpers that keep game data as LitJson text files directly under
 * Application.persistentDataPath, joining each name to it with "/". Save, SaveConfig and
 * SavePlayer serialize an object and replace the file's contents. Load, LoadConfig and LoadPlayer
 * read the whole file back and return null when it is absent, so callers must check for null.
 * UnlockBottle only leaves an empty file, which IsExist later detects by name, and GetFileName and
 * GetCount list the folder by extension.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using LitJson;

public class Acv_SaveManager : MonoBehaviour
{
	public static void Save(string strFileName, Acv_Product data)
    {
        StreamWriter sw = new StreamWriter (Application.persistentDataPath + "/" + strFileName);
        string json = JsonMapper.ToJson(data);
        sw.Write (json);
        sw.Flush ();
        sw.Close();
    }

    public static void UnlockBottle(string strName) {
        // Opening and closing a writer creates the file, or truncates an existing one, leaving it
        // empty; only its presence matters to IsExist.
        StreamWriter sw = new StreamWriter (Application.persistentDataPath + "/" + strName);
        sw.Flush ();
        sw.Close();
    }

    public static void SaveConfig(Acv_Config data) {
        StreamWriter sw = new StreamWriter (Application.persistentDataPath + "/" + "config");
        string json = JsonMapper.ToJson(data);
        sw.Write (json);
        sw.Flush ();
        sw.Close();
    }

    public static Acv_Config LoadConfig() {
        string path = Application.persistentDataPath + "/" + "config";
        if (File.Exists(path)) {
            StreamReader sr = new StreamReader(path);
            string json = sr.ReadToEnd();
            Acv_Config data = JsonMapper.ToObject<Acv_Config>(json);
            sr.Close();
            return data;
        } else {
            return null;
        }
    }

    public static Acv_Product Load(string strFileName)
    {
        string path = Application.persistentDataPath + "/" + strFileName;
        if (File.Exists (path))
        {
            StreamReader sr = new StreamReader (path);
            string json = sr.ReadToEnd ();
            Acv_Product data = JsonMapper.ToObject<Acv_Product> (json);
            sr.Close ();
            return data;
        }
        else
        {
            return null;
        }
	}

	public static Acv_Player LoadPlayer()
	{
        string path = Application.persistentDataPath + "/" + "Player";
        if (File.Exists (path))
        {
            StreamReader sr = new StreamReader (path);
            string json = sr.ReadToEnd ();
            Acv_Player data = JsonMapper.ToObject<Acv_Player> (json);
            sr.Close ();
            return data;
        }
        else
        {
            return null;
        }
	}

    public static void SavePlayer(Acv_Player data) {
        StreamWriter sw = new StreamWriter (Application.persistentDataPath + "/" + "Player");
        string json = JsonMapper.ToJson(data);
        sw.Write (json);
        sw.Close();
    }

    //获取扩展名为ex的文件名
    public static List<string> GetFileName(string ex)
    {
        string path = Application.persistentDataPath + "/";
        List<string> listName = new List<string>();
        DirectoryInfo folder = new DirectoryInfo(path);
        // The pattern "*."+ex matches by extension, e.g. ex "lv" gives "*.lv", and Name keeps the
        // extension, so entries look like "3.lv".
        for (int i = 0; i < folder.GetFiles("*."+ex).Length; i ++) {
            listName.Add(folder.GetFiles("*."+ex)[i].Name);
        }
        return listName;
    }

    //获取某种格式文件的数量
    public static int GetCount(string ex) {
        string path = Application.persistentDataPath + "/";
        DirectoryInfo folder = new DirectoryInfo(path);
        // Uses the same pattern as GetFileName, so for one ex the count equals that list's length.
        return folder.GetFiles("*."+ex).Length;
    }

    //判断文件是否存在
    public static bool IsExist(string strFile) {
        // True for any file at that name, including the empty ones UnlockBottle creates.
        return File.Exists(Application.persistentDataPath + "/" + strFile);
        
    }
}
