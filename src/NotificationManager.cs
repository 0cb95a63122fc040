/*
 * Keeps one persistent object that stores a push-notification reward in an XML file under the
 * persistent data path. Awake claims the static instance, keeps it alive across scene loads and
 * loads the file. When the file is absent, Awake creates it with default values, so the data
 * exists before Start registers the push callback. Each notification payload is scanned for known
 * reward keys, written into the shared NotificationRewardData and saved at once. The data is saved
 * again when the app loses focus or quits.
 */
using UnityEngine;
using DG.Tweening;

using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UI.ScreenCover;
using Services;
using System;
using PushNotifications;

public class NotificationManager : MonoBehaviour
{
	[System.NonSerialized]
	public NotificationRewardData notificationRewardData;
	public static NotificationManager Instance;

	private int LastNotificationId = 0;

	[SerializeField]
	private string appID = "YOUR_APP_ID";
	[SerializeField]
	private string gameServicesID = "YOUR_GAME_SERVICES_ID";
	void Awake ()
	{
        // A second copy, for example one placed in a later scene, destroys itself and returns
        // before loading, so the first instance and its data stay in use.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        LoadNotificationRewarData();
	}

    void Start()
    {
        // The callback receives the notification's extra key/value data; saving right after
        // parsing keeps the file in step with what was received.
        PushService.Init(appID, additionalData =>
        {
            GetKeyAndValue(additionalData);
            SaveNotificationRewardData();
        });
    }

    public void LoadNotificationRewarData()
    {
        string fileName = "/notifyRewardData.dat";
        // A file that exists but fails to parse leaves a fresh default object in memory; the file
        // itself is only replaced on the next save.
        if (File.Exists(Application.persistentDataPath + fileName))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(NotificationRewardData));
            try
            {
                using (FileStream file = File.Open(Application.persistentDataPath + fileName, FileMode.Open))
                using (XmlReader reader = XmlReader.Create(file, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    notificationRewardData = (NotificationRewardData)serializer.Deserialize(reader);
                }
            }
            catch (InvalidOperationException)
            {
                notificationRewardData = null;
            }
            catch (XmlException)
            {
                notificationRewardData = null;
            }
            // Both caught exceptions and a null result from the deserializer end here with an
            // empty object, so the field is non-null after this branch.
            if (notificationRewardData == null)
            {
                notificationRewardData = new NotificationRewardData();
            }
        }
        else
        {
            // With no file yet, a default object is created and written at once, so the next
            // launch takes the read path.
            XmlSerializer serializer = new XmlSerializer(typeof(NotificationRewardData));
            using (FileStream file = File.Create(Application.persistentDataPath + fileName))
            {
                notificationRewardData = new NotificationRewardData();
                serializer.Serialize(file, notificationRewardData);
            }
        }
    }

    public void SaveNotificationRewardData()
    {
        string fileName = "/notifyRewardData.dat";
        XmlSerializer serializer = new XmlSerializer(typeof(NotificationRewardData));
        // File.Create truncates an existing file, so each save rewrites the whole document.
        using (FileStream file = File.Create(Application.persistentDataPath + fileName))
        {
            serializer.Serialize(file, notificationRewardData);
        }
    }

    private void GetKeyAndValue(Dictionary<string, object> additionalData)
    {
        // When several reward keys arrive together, each one overwrites RewardKey and RewardValue,
        // so the key enumerated last is kept; unknown keys are skipped.
        foreach (KeyValuePair<string, object> pair in additionalData)
        {
            switch (pair.Key)
            {
                case "Gold":
                case "Stamina":
                case "Material Headstone":
                case "Material Dog Bone":
                case "Material Hot Dog":
                case "Material Fire Tail":
                case "Material Ice Stone":
                    notificationRewardData.RewardKey = pair.Key;
                    // The value must be a string holding an integer; e.g. "50" under "Gold" stores
                    // RewardKey Gold and RewardValue 50.
                    notificationRewardData.RewardValue = Convert.ToInt32((string)additionalData[pair.Key]);
                    break;
                case "Sale Off":
                    // This only ever sets the flag; nothing in this method clears it.
                    notificationRewardData.isForceShowSaleOffPanel = true;
                    break;
                default:
                    break;
            }
        }
    }

    public void SendTag(string tag)
    {
        PushService.SendTag(tag);
    }

    private void OnApplicationFocus(bool focusStatus)
    {
        // Saving on focus loss covers mobile suspension, where the process can be killed without
        // OnApplicationQuit running.
        if (!focusStatus)
        {
            SaveNotificationRewardData();
        }
    }

    private void OnApplicationQuit()
    {
        // Any exception from the final save is swallowed so shutdown continues.
        try
        {
            SaveNotificationRewardData();
        }
        catch
        {
        }
    }

}

/// <summary>
/// XmlSerializer writes the public RewardKey and RewardValue properties and the public
/// isForceShowSaleOffPanel field; the private backing fields are stored only through those
/// properties.
/// </summary>
[Serializable]
public class NotificationRewardData
{
	private string rewardKey;
	private int rewardValue;
	[System.Runtime.Serialization.OptionalField]
	public bool isForceShowSaleOffPanel;
	public string RewardKey {
		get {
			return rewardKey;
		}
		set {
			rewardKey = value;
		}
	}

	public int RewardValue {
		get {
			return rewardValue;
		}
		set {
			rewardValue = value;
		}
	}
}
