/*
 * Holds the widgets of one task row (picture, text, progress, token icon and count) together with
 * the task's id and finished flag. Every property just reads or writes its backing field, with no
 * checks and no UI update.
 */
using UnityEngine;

public class TaskCorim
{
    private int id;

    private UITexture  taskPic;
    public UITexture TaskPic
    {
        get
        {
            return taskPic;
        }
        set
        {
            taskPic = value;
        }
    }

    private UILabel taskStr;
    public UILabel TaskStr
    {
        get
        {
            return taskStr;
        }
        set
        {
            taskStr = value;
        }
    }

    private UILabel taskProgress;
    public UILabel TaskProgress
    {
        get
        {
            return taskProgress;
        }
        set
        {
            taskProgress = value;
        }
    }

    private UITexture tokenType;
    public UITexture TokenType
    {
        get
        {
            return tokenType;
        }
        set
        {
            tokenType = value;
        }
    }

    private UILabel  tokenCount;
    public UILabel TokenCount
    {
        get
        {
            return tokenCount;
        }
        set
        {
            tokenCount = value;
        }
    }

    /// <summary>
    /// Only stored here; setting it changes no widget.
    /// </summary>
    private bool _isFinished;
    public bool IsFinished
    {
        get
        {
            return _isFinished;
        }
        set
        {
            _isFinished = value;
        }
    }

    /// <summary>
    /// Id is stored as given; nothing here checks it against task data.
    /// </summary>
    public int Id
    {
        get { return id; }
        set { id = value; }
    }
}
