// Stand-in for the web view plug-in's WebViewObjectMessage (a message the page posts to the game).
public class WebViewObjectMessage
{
	public string path;
}
