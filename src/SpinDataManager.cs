/*
 * Loads and saves SpinData as spinData.dat under Application.persistentDataPath with
 * BinaryFormatter. LoadData deserializes an existing file or, when none exists, writes a new one
 * holding freshly initialized data. Each modifying call saves right after its change. Until
 * LoadData runs, the held SpinData has had no InitData, so its reward list is null.
 */
using SpinWheel.Model;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SpinDataManager
{
    #region Var

    /// <summary>
    /// Starts with a slash because it is appended directly to persistentDataPath.
    /// </summary>
    private const string SPIN_FILE_PATH = "/spinData.dat";
    private SpinData spinData = new SpinData();

    #endregion Var

    #region Api

    public void LoadData()
    {
        string path = Application.persistentDataPath + SPIN_FILE_PATH;
        if (File.Exists(path))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream file = File.Open(path, FileMode.Open))
            {
                spinData = (SpinData)bf.Deserialize(file);
                file.Close();
            }
        }
        else
        {
            BinaryFormatter bf = new BinaryFormatter();
            // Writing the defaults at once means the next LoadData takes the deserialize branch.
            FileStream file = File.Create(path);
            spinData = new SpinData();
            spinData.InitData();
            bf.Serialize(file, spinData);
            file.Close();
        }
    }

    public void SaveData()
    {
        string path = Application.persistentDataPath + SPIN_FILE_PATH;
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create overwrites any existing file, so each save replaces the whole stored state.
        FileStream file = File.Create(path);
        bf.Serialize(file, spinData);
        file.Close();
    }

    public List<SelectedSpinReward> GetSelectedSpinReward()
    {
        // Returns the held list itself, not a copy, so changes a caller makes are written only at
        // the next save.
        return spinData.SelectedSpinRewards;
    }

    public void SaveSelectedSpinReward(List<SelectedSpinReward> selectedSpinRewards)
    {
        spinData.SelectedSpinRewards = selectedSpinRewards;
        SaveData();
    }

    public int GetAvailableRefresh()
    {
        return spinData.AvailableRefresh;
    }

    public bool IsAvailableConsumeRefresh(int consume = 1)
    {
        return spinData.AvailableRefresh >= consume;
    }

    public void ModifyAvailableRefesh(int value)
    {
        spinData.ModifyAvailableRefresh(value);
        SaveData();
    }

    #endregion Api
}
