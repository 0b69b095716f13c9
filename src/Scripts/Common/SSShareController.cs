/*
 * Keeps at most one pending post in sharing, from the moment a composer opens until the plug-in
 * answers or the post is given up. Each outcome ends in exactly one call to
 * facebookComposerCompletedEvent or tweetSheetCompletedEvent. Facebook answers through the
 * callback passed to postImage. Twitter answers through static TwitterAndroidManager events, which
 * are subscribed in Start and removed in OnDestroy.
 */
using System.IO;
using UnityEngine;

public class ShareInfo
{
	public int type;
	public string text;
	public string imgPath;

	public ShareInfo (int type, string text, string imgPath)
	{
		this.type = type;
		this.text = text;
		this.imgPath = imgPath;
	}
}

// Base of the scenes with Facebook / Twitter share buttons: builds the text (GetTextFb / GetTextTw) and
// the image (GetPathToImage) and posts them through the Prime31 social plug-ins, then reports the result
// through facebookComposerCompletedEvent / tweetSheetCompletedEvent.
public class SSShareController : SSController
{
	protected const int SHARE_FACEBOOK = 0;
	protected const int SHARE_TWITTER = 1;

	private ShareInfo sharing;	// the post waiting for the plug-in's answer

	public override void Set(object data)
	{}

	protected virtual void Start()
	{
		TwitterAndroidManager.requestDidFinishEvent += twRequestSucceededEvent;
		TwitterAndroidManager.requestDidFailEvent += twRequestFailedEvent;
	}

	private void OnDestroy()
	{
		TwitterAndroidManager.requestDidFinishEvent -= twRequestSucceededEvent;
		TwitterAndroidManager.requestDidFailEvent -= twRequestFailedEvent;
	}

	#region What to share
	protected virtual string GetPathToImage() { return null; }
	protected virtual string GetTextFb() { return string.Empty; }
	protected virtual string GetTextTw() { return string.Empty; }
	#endregion

	#region Buttons
	protected virtual void OnFbClick()
	{
		ShowFbComposer();
	}

	protected virtual void OnTwClick()
	{
		ShowTwComposer();
	}

	// The user gave up the post.
	protected virtual void OnTextInputCancelClick()
	{
		// sharing is cleared before the event fires, so a second cancel or a late plug-in answer
		// finds nothing and reports nothing.
		ShareInfo info = sharing;
		sharing = null;
		if (info == null) {
			return;
		}
		if (info.type == SHARE_FACEBOOK) {
			facebookComposerCompletedEvent(false);
		} else {
			tweetSheetCompletedEvent(false);
		}
	}
	#endregion

	protected void ShowFbComposer()
	{
		ShowAndroidComposer(GetTextFb(), GetPathToImage(), true);
	}

	protected void ShowTwComposer()
	{
		ShowAndroidComposer(GetTextTw(), GetPathToImage(), false);
	}

	protected virtual void ShowAndroidComposer(string text, string pathToImage, bool isFacebook)
	{
		// The pending post is stored before posting so that answers arriving later can be matched
		// to it by type.
		sharing = new ShareInfo(isFacebook ? SHARE_FACEBOOK : SHARE_TWITTER, text, pathToImage);
		// A null or empty path sends the post without an image; otherwise the whole file is read
		// into memory.
		byte[] image = string.IsNullOrEmpty(pathToImage) ? null : File.ReadAllBytes(pathToImage);
		if (isFacebook) {
			FacebookAndroid.postImage(image, text, FBPostCompleted);
		} else {
			TwitterAndroid.postStatusUpdate(text, image);
		}
	}

	#region Plug-in answers
	private void FBPostCompleted(string error, object result)
	{
		if (string.IsNullOrEmpty(error)) {
			FBPostImgOk(error, result);
		} else {
			OnTextInputCancelClick();	// a failed post ends as the post given up
		}
	}

	// The Facebook post went through.
	protected virtual void FBPostImgOk(string error, object result)
	{
		sharing = null;
		facebookComposerCompletedEvent(true);
	}

	protected virtual void twRequestSucceededEvent(object result)
	{
		// The Twitter events are static and shared, so this check ignores answers when this
		// controller has no Twitter post pending, for example while a Facebook post is in
		// progress.
		if (sharing != null && sharing.type == SHARE_TWITTER) {
			sharing = null;
			tweetSheetCompletedEvent(true);
		}
	}

	protected virtual void twRequestFailedEvent(string error)
	{
		if (sharing != null && sharing.type == SHARE_TWITTER) {
			sharing = null;
			tweetSheetCompletedEvent(false);
		}
	}

	protected virtual void facebookComposerCompletedEvent(bool didSucceed)
	{}

	protected virtual void tweetSheetCompletedEvent(bool didSucceed)
	{}
	#endregion
}
