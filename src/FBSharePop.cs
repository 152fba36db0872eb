/*
 * Popup that posts an image with a typed caption to the user's Facebook photos through the Graph
 * API and rewards 30 cash on success. SetData prepares the upload form and Close drops it, so each
 * share after a close needs SetData again.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class FBSharePop : PopupWindow
{
	public RawImage img;
	public InputField inputField;
	private WWWForm wwwForm;
	private bool btnBlock;

	public void SetData(Texture2D screenshot)
	{
	    img.texture = screenshot;
		wwwForm = new WWWForm();
		wwwForm.AddBinaryData("image", screenshot.EncodeToPNG(), "Screenshot.png");
		inputField.text = "";
	}

	public override void Pop()
	{
		// Pop fills the form with a new blank texture sized to the screen.
		SetData(new Texture2D(Screen.width, Screen.height));
		inputField.textComponent.text = null;
		btnBlock = false;
		base.Pop();
	}

	public void OnClickShareBtn()
	{
		if (btnBlock || wwwForm == null)
			return;
        
		// Blocks repeat clicks until the Graph callback arrives.
		btnBlock = true;
		wwwForm.AddField("caption", inputField.text);
		SelreTix.DRARIRANativeUtil.StartActivityIndicator(null);

		FB.API("me/photos", HttpMethod.POST, ShareCallback, wwwForm);
	}

	void ShareCallback(IGraphResult result)
	{
        btnBlock = false;
		SelreTix.DRARIRANativeUtil.StopActivityIndicator();

		if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
		{
		    Debug.LogFormat("SharePhotoError : {0}", result.Error);
			Debug.Log(result.Error);
		}
		else
		{
			UserData.money.AddCash(30);
			Manager<GameMgr>.Instance.display.Cash = UserData.money.Cash;
		}

		// The popup closes on failure too.
		Close();
	}

	public override void Close()
	{
		wwwForm = null;
		img.texture = null;
		base.Close();
	}
}
