/*
 * Exposes the head attachment count and current head attachment as integers persisted in
 * PlayerPrefs, with Spine slot and skin names picked in the inspector.
 */
using Spine.Unity;
using UnityEngine;

/// <summary>
/// 每个人物有两个部件 head head-1
/// </summary>
public  class AttachmentManager : MarsSingelton<AttachmentManager>
{
    /// <summary>
    /// 贴图总数
    /// </summary>
    public int headAttachmentCount
    {
        get
        {
            // Each get reads PlayerPrefs afresh and yields 0 until the key has been set; this key
            // differs from the one curHeadAttachment uses.
            return PlayerPrefs.GetInt("heatattachmentcount");
        }
        set
        {
            PlayerPrefs.SetInt("heatattachmentcount", value);
        }
    }

    /// <summary>
    /// 当前头套部件
    /// </summary>
    public int curHeadAttachment
    {
        get
        {
            return PlayerPrefs.GetInt("headattachment");
        }
        set
        {
            PlayerPrefs.SetInt("headattachment", value);
        }
    }

    [SpineSlot]
    public string headSlot;
    [SpineSkin]
    public string characterSkin;

    public Sprite[] headSprites;



    public void Init()
    {
    }

    public void SetHeadAttachmentTo(int index)
    {

    }


    // Use this for initialization
    void Start()
    {

    }



}
