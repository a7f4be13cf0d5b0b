/*
 * Collects logged errors as ErrorHolder records and saves or loads the whole list as indented JSON
 * in ErrorInstance.json under Application.persistentDataPath. SaveState and LoadState both catch
 * any exception, log its message and return false, so callers see only success or failure.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// One captured log entry: its message text, stack trace and Unity log type.
/// </summary>
[Serializable]
public class ErrorHolder
{
    public string StackTrace;
    public string Condition;
    public LogType TypeOfError;

    public ErrorHolder(string stackTrace, string condition, LogType type)
    {
        StackTrace = stackTrace;
        Condition = condition;
        TypeOfError = type;
    }
}

[Serializable]
public class ErrorInstance
{
    private const string SAVE_FILE_NAME = "ErrorInstance.json";

    public List<ErrorHolder> Errors = new List<ErrorHolder>();

    public ErrorInstance()
    {
        
    }

    private string SavePath => Path.Combine(Application.persistentDataPath, SAVE_FILE_NAME);

    /// <summary>
    /// Errors are appended in order, so the last element is the newest; an empty list returns null.
    /// </summary>
    public ErrorHolder GetLatestError()
    {
        if (Errors.Count > 0)
        {
            return Errors[Errors.Count - 1];
        }
        return null;
    }

    /// <summary>
    /// Indexes at or past Count return null; for example, with 3 errors, index 3 gives null.
    /// </summary>
    public ErrorHolder GetErrorForIndex(int index)
    {
        if (Errors.Count - 1 >= index)
        {
            return Errors[index];
        }
        return null;
    }

    public void AddErrorLog(ErrorHolder error)
    {
        Errors.Add(error);
    }

    public bool SaveState()
    {
        try
        {
            // JsonUtility writes the public Errors list, and the true argument indents the output.
            string serializedState = JsonUtility.ToJson(this, true);
            // Replaces any earlier file at this path.
            System.IO.File.WriteAllText(SavePath, serializedState);

            Debug.LogFormat("Saved state to {0}", SavePath);
            return true;
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            return false;
        }
    }

    public bool LoadState()
    {
        try
        {
            // A missing file is logged and returns false, leaving Errors unchanged.
            if (!File.Exists(SavePath))
            {
                Debug.LogFormat("{0} data file doesn't exist: {1}", SAVE_FILE_NAME, SavePath);
                return false;
            }

            var serializedState = File.ReadAllText(SavePath);

            // Fills this existing object rather than creating a new one, so Errors is replaced by
            // the saved list.
            JsonUtility.FromJsonOverwrite(serializedState, this);
            return true;
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            return false;
        }
    }
}
