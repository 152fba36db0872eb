/*
 * Covers the screen with an image whose texture this component fills itself. The curtain opens or
 * closes either by fading the whole image colour or by revealing or covering 20×20 pixel blocks in
 * a random order. Init sizes the texture to the image rect, prepares fully closed and fully open
 * pixel arrays and one shuffled block order, and must run before every other method. The retro
 * transitions replay a copy of that one order, so each run uses the same pattern. PlayDeepFX shows
 * a closed curtain, runs the deep-floor effect, then restores the stage music and retro-opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICurtain : MonoBehaviour
{
    /// <summary>
    /// This size is used only to count blocks; drawing uses TextureColor's QUAD_WIDTH and
    /// QUAD_HEIGHT, so the two must agree.
    /// </summary>
    static readonly MapPoint QUAD_SIZE = new MapPoint(20, 20);

    static readonly Color COLOR_BLANK = Color.black;
    static readonly Color COLOR_EMPTY = new Color(0f, 0f, 0f, 0f);

    public Image img;

	public Material material;

	public UIDeepFloorFX fxDeep;

	public static class TextureColor
    {
        public static readonly Color CLOSE_COLOR = Color.white;
        public static readonly Color OPEN_COLOR = new Color(1, 1, 1, 0);

        public static readonly int QUAD_WIDTH = 20;
        public static readonly int QUAD_HEIGHT = 20;

        /// <summary>
        /// 400 entries fill one 20×20 block, the buffer that a block-sized SetPixels call reads.
        /// </summary>
        public static Color[] openColor = new Color[400];
        public static Color[] closeColor = new Color[400];

        static TextureColor()
        {
            for(int i = 0; i < openColor.Length; i++)
            {
                openColor[i] = OPEN_COLOR;
                closeColor[i] = CLOSE_COLOR;
            }
        }
    }

    private Texture2D mainTexture;
    private Sprite mainSprite;
    private Rect rect;

    private Color[] closeColor;
    private Color[] openColor;

    private float quadSpeed = 1000;
    private Stack<MapPoint> playStack = new Stack<MapPoint>();
    private Stack<MapPoint> samplePlayStack = new Stack<MapPoint>();

    private int widthCnt;
    private int heightCnt;

    private GameObject myObj;

    public void Init()
    {
        myObj = gameObject;
        rect = img.GetComponent<RectTransform>().rect;

        int width = Mathf.CeilToInt(rect.width);
        int height = Mathf.CeilToInt(rect.height);

        // Counts round up, so a rect 410 pixels wide gives 21 columns, and the last column is
        // clipped when drawn.
        widthCnt = Mathf.CeilToInt(rect.width / QUAD_SIZE.x);
        heightCnt = Mathf.CeilToInt(rect.height / QUAD_SIZE.y);

        mainTexture = new Texture2D(width, height);
        closeColor = new Color[width * height];
        openColor = new Color[closeColor.Length];

        for (int i = 0; i < closeColor.Length; i++)
        {
            closeColor[i] = TextureColor.CLOSE_COLOR;
            openColor[i] = TextureColor.OPEN_COLOR;
        }

        mainSprite = Sprite.Create(mainTexture, new Rect(0, 0, rect.width, rect.height), new Vector2(0.5f, 0.5f));
        img.overrideSprite = mainSprite;

        // The random order is made once here; later retro runs copy it rather than shuffle again.
        MakePlayStack(samplePlayStack);

        // fxDeep is initialised while this object is active, and then the curtain is hidden again.
        myObj.SetActive(true);
        fxDeep.Init();
        myObj.SetActive(false);
    }

    private void MakePlayStack(Stack<MapPoint> stack)
    {
        stack.Clear();

        List<MapPoint> points = new List<MapPoint>();

        for (int iX = 0; iX < widthCnt; iX++)
        {
            for (int iY = 0; iY < heightCnt; iY++)
            {
                points.Add(new MapPoint(iX, iY));
            }
        }

        while (points.Count > 0)
        {
            // Picking a random remaining point and removing it pushes each block exactly once, in
            // random order.
            MapPoint sel = points[UnityEngine.Random.Range(0, points.Count)];
            stack.Push(sel);
            points.Remove(sel);
        }
    }

    private void CopyStack(Stack<MapPoint> origin, Stack<MapPoint> copy)
    {
        copy.Clear();
        // ToArray lists items from the top of the stack down, so pushing them in that order
        // reverses the copy; the retro run pops blocks in the reverse of samplePlayStack's order.
        MapPoint[] orgArr = origin.ToArray();
        for (int i = 0; i < orgArr.Length; i++)
        {
            copy.Push(orgArr[i]);
        }

    }

    public void RetroOpen(Action onFinished = null)
    {
        myObj.SetActive(true);
        StartCoroutine(RetroAction(true, onFinished));
    }

	public void PlayDeepFX(Action onFinished = null)
	{
		myObj.SetActive (true);
		mainTexture.SetPixels (closeColor);
		mainTexture.Apply ();
		img.color = COLOR_BLANK;
		deepFxOnFinish = onFinished;
		Manager<AudioManager>.Instance.PlayBGM ("bgm_ingame_deep");
		// When the effect ends, OnFinishedDeepFX retro-opens with the callback saved in
		// deepFxOnFinish, so a second call before then replaces the first callback.
		fxDeep.Play (OnFinishedDeepFX);
	}

	private Action deepFxOnFinish;
	private void OnFinishedDeepFX()
	{
		Manager<AudioManager>.Instance.PlayBGM (Manager<StageMgr>.Instance.BgmName);
		RetroOpen (deepFxOnFinish);
	}



    public void RetroClose(Action onFinished = null)
    {
        myObj.SetActive(true);
        StartCoroutine(RetroAction(false, onFinished));
    }

    public void Open(Action onFinished = null)
    {
        myObj.SetActive(true);
        if (onFinished == null)
        {
            // OpenImmediately is added after any caller callback, so the curtain is hidden once
            // the fade and that callback are done.
            onFinished = OpenImmediately;
        }
        else
        {
            onFinished += OpenImmediately;
        }
        StartCoroutine(NormalAction(COLOR_BLANK, COLOR_EMPTY, onFinished));
    }

    public void Close(Action onFinished = null)
    {
        myObj.SetActive(true);
        StartCoroutine(NormalAction(COLOR_EMPTY, COLOR_BLANK, onFinished));
    }

    private void OpenImmediately()
    {
        myObj.SetActive(false);
    }

    public void CloseImmediately()
    {
        mainTexture.SetPixels(closeColor);
        mainTexture.Apply();
        img.color = COLOR_BLANK;
        myObj.SetActive(true);
    }

    private void DrawQuardInTexture(int x, int y, bool isOpen)
    {
        x *= TextureColor.QUAD_WIDTH;
        y *= TextureColor.QUAD_HEIGHT;

        // The block is clamped to the pixels left in the rect: at x = 400 in a 410-wide rect, only
        // 10 columns are written.
        int quardWidth = Mathf.Clamp(TextureColor.QUAD_WIDTH, 0, Mathf.FloorToInt(rect.width - x));
        int quardHeight = Mathf.Clamp(TextureColor.QUAD_HEIGHT, 0, Mathf.FloorToInt(rect.height - y));

        mainTexture.SetPixels(x, y, quardWidth, quardHeight, isOpen ? TextureColor.openColor : TextureColor.closeColor);
    }

    IEnumerator RetroAction(bool isOpen, Action onFinished = null)
    {
        playStack.Clear();
        CopyStack(samplePlayStack, playStack);

        // Opening starts from a fully closed texture and draws transparent blocks, while closing
        // starts from a fully open one and draws opaque blocks.
        Color[] textureColor = isOpen ? closeColor : openColor;
        mainTexture.SetPixels(textureColor);
        // A normal open leaves the image colour clear, so the blocks are drawn in black again.
        img.color = COLOR_BLANK;

        yield return new WaitForEndOfFrame();

        float time = 0;

        while (playStack.Count > 0)
        {
            yield return new WaitForEndOfFrame();

            // At 1000 blocks per second, a frame at 60 fps (deltaTime about 0.0167) draws 16
            // blocks.
            int quadCnt = Mathf.FloorToInt(quadSpeed * Time.deltaTime);
            // A frame too short for one block adds its time to a running total, and each full
            // second of total adds one extra block to a later frame.
            if (quadCnt < 1)
            {
                time += Time.deltaTime;
            }
            while (time >= 1)
            {
                quadCnt++;
                time--;
            }

            int i = 0;
            while (i < quadCnt && playStack.Count > 0)
            {
                MapPoint point = playStack.Pop();
                DrawQuardInTexture(point.x, point.y, isOpen);

                i++;
            }
            // Apply uploads all the blocks drawn in this frame at once.
            mainTexture.Apply();
        }

        if (onFinished != null)
        {
            onFinished();
        }

        // An opened curtain is hidden after its callback runs; a closed one stays visible.
        if (isOpen)
        {
            myObj.SetActive(false);
        }
    }

    IEnumerator NormalAction(Color startColor, Color endColor, Action onFinished = null)
    {
        float time = 0;
        img.color = startColor;

        // The texture is reset to fully opaque so that the image colour alone decides how visible
        // the curtain is during the fade.
        mainTexture.SetPixels(closeColor);
        mainTexture.Apply();

        float playTime = 1;

        while (time < playTime)
        {
            img.color = Color.Lerp(startColor, endColor, time / playTime);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        img.color = endColor;

        yield return new WaitForEndOfFrame();

        if (onFinished != null)
        {
            onFinished();
        }
    }

}
