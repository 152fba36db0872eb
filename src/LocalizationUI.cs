/*
 * Localizes UI elements in Awake using the language held by StrMgr. LocalUIImage picks a sprite
 * whose position in imgs matches the position of that language in the language array. LocalUIText
 * and LocalUITextEx apply StrMgr's font settings and fill a Text from the string table.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalUIImage : MonoBehaviour
{

    public Image img;
    public Sprite[] imgs;

    public SystemLanguage[] language = { SystemLanguage.English, SystemLanguage.Korean, SystemLanguage.Japanese };

    void Awake()
    {

        // An unlisted language falls back to index 0, the first entry of language.
        int index = FIndImgIndex(StrMgr.language);
        try
        {
            // If imgs is too short for the index, the exception is swallowed and the current
            // sprite stays.
            this.img.overrideSprite = imgs[index];
        }
        catch
        {

        }
        this.img.SetNativeSize();

        // The array is released after use, so the lookup works only in this Awake.
        this.imgs = null;
    }

    private int FIndImgIndex(SystemLanguage lang)
    {
        for (int i = 0; i < this.language.Length; i++)
        {
            if (this.language[i] == lang)
            {
                return i;
            }
        }

        return 0;
    }
}

public class LocalUIText : MonoBehaviour
{
    public string strKey;

    void Awake()
    {
        Text text = transform.GetComponent<Text>();

        // With no key, only the font settings are applied and the text is left as is.
        if (string.IsNullOrEmpty(strKey))
        {
            StrMgr.Instance.SetTextConfigure(text);
            return;
        }

        // Enum.Parse throws if strKey is not the exact name of a StrKey member.
        StrKey key = (StrKey)System.Enum.Parse(typeof(StrKey), strKey);
        if (key != StrKey.UI_WON)
            StrMgr.Instance.SetTextConfigure(text);

        SetString(text, key);
    }
    protected virtual void SetString(Text text, StrKey strKey)
    {
        text.text = StrMgr.Instance.GetStr(strKey);
    }

    private string GetPathName()
    {
        Transform tr = transform;
        string pathName = null;
        while (tr != null)
        {
            pathName = tr.name + "/" + pathName;
            tr = tr.parent;
        }

        return pathName;
    }
}

public class LocalUITextEx : LocalUIText
{
    public string[] values;

    protected override void SetString(Text text, StrKey strKey)
    {
        // values fill the {0}, {1}… placeholders of the looked-up string in order.
        text.text = string.Format(StrMgr.Instance.GetStr(strKey), values);
    }
}
