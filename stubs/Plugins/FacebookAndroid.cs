// Stand-in for Prime31's FacebookAndroid (Facebook sign-in and posting plug-in): calls are recorded; a post's answer comes only when raised.
using System;
using System.Collections.Generic;

public class FacebookAndroid
{
	public class Post
	{
		public byte[] image;
		public string caption;
		public Action<string, object> completionHandler;
	}

	// Test hooks.
	public static readonly List<Post> Posts = new List<Post>();

	public static void init(bool printKeyHash)
	{
	}

	public static void postImage(byte[] image, string caption, Action<string, object> completionHandler)
	{
		Posts.Add(new Post { image = image, caption = caption, completionHandler = completionHandler });
	}

	// Test/host hook: Facebook answers the last post (error null or empty = posted).
	public static void RaisePostCompleted(string error, object result)
	{
		Post post = Posts[Posts.Count - 1];
		if (post.completionHandler != null)
			post.completionHandler(error, result);
	}
}
