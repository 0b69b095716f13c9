/*
 * Instance gives a lazily created shared event description. LoadFromJson reads the event window,
 * image and link URLs and the event type from a server reply. It also shifts the window by the gap
 * between the device clock and the server's current time. IsInEvent then checks GameTime.Now
 * against that shifted window, and GetEventDoubleFoodId maps the event type to a food id.
 */
using UnityEngine;
public class EventData {

	public bool hasEvent;
    public System.DateTime current_time;
    public System.DateTime from;
    public System.DateTime to;
    public string img_url;
    public string url;
    public int event_type;

    public System.DateTime current_local;
    public System.DateTime from_local;
    public System.DateTime to_local;

    /// <summary>
    /// Indexed by event_type, with one name per EVENT_ constant below. Its six entries also set the
    /// valid type range of 0 to 5.
    /// </summary>
    public static string[] EVENT_TEXTURE = {"processor_x2", "milk_x2","beef_x2","pig_x2","chicken_x2","egg_x2"};
    
    public static int EVENT_HALF_TIME = 0;
    public static int EVENT_DOUBLE_MILK = 1;
    public static int EVENT_DOUBLE_BEEF = 2;
    public static int EVENT_DOUBLE_MEAT = 3;
    public static int EVENT_DOUBLE_CHICKEN = 4;
    public static int EVENT_DOUBLE_EGG = 5;

	private static EventData _instance;
	public static EventData Instance
	{
		
		get {
			if(_instance == null)
			{
				_instance = new EventData();
			}
			return _instance;
		}
	}
    public EventData()
	{
		
	}
	
	public void LoadFromJson(JSONObject json)
	{
		// A null reply, or one without "event", only clears hasEvent; the other fields keep their
		// earlier values.
		if (json == null || json.GetField("event") == null){
			this.hasEvent = false;
			return;
		}
        this.hasEvent = json.GetField("event").b;
        current_time = DateTimeUtil.UnixTimeStampToDateTime(json.GetField("current_time").n);
        from = DateTimeUtil.UnixTimeStampToDateTime(json.GetField("from").n);
        to = DateTimeUtil.UnixTimeStampToDateTime(json.GetField("to").n);
        img_url = json.GetField("img_url").str;
        url = json.GetField("link_url").str;
        event_type = (int)json.GetField("event_type").n;

        // Any type outside 0 to 5 becomes -1, which GetEventDoubleFoodId maps to -1.
        if (this.event_type < 0 || this.event_type >= EVENT_TEXTURE.Length)
        {
            this.event_type = -1;
        }

        
        //check local time diff and update value
        current_local = GameTime.Now;

        // Example: a server time of 12:00 and a device time of 12:05 give a +5 minute shift, so a
        // 13:00 to 14:00 window becomes 13:05 to 14:05 in device time.
        System.TimeSpan timeDiff = this.current_local - this.current_time;

        this.from_local = this.from + timeDiff;
        this.to_local = this.to + timeDiff;

	}

    public bool IsInEvent()
    {
        
        if (this.hasEvent && GameTime.Now >= this.from_local && GameTime.Now <= this.to_local)
        {
            return true;
        }
        // Once the window has passed, event_type is set to -1 as a side effect. Before any load,
        // to_local is the default DateTime, so this also happens then.
        if (GameTime.Now > this.to_local)
        {
            this.event_type = -1;
        }
        return false;
    }
    public int getEventType()
    {
        return this.event_type;
    }

    public int GetEventDoubleFoodId()
    {
        if (getEventType() == EventData.EVENT_DOUBLE_MILK)
        {
            return DFood.FOOD_ID_MILK;
        }
        else if (getEventType() == EventData.EVENT_DOUBLE_BEEF)
        {
            return DFood.FOOD_ID_BEEF;
        }
        else if (getEventType() == EventData.EVENT_DOUBLE_MEAT)
        {
            return DFood.FOOD_ID_PIG;
        }
        else if (getEventType() == EventData.EVENT_DOUBLE_CHICKEN)
        {
            return DFood.FOOD_ID_CHICKEN;
        }
        else if (getEventType() == EventData.EVENT_DOUBLE_EGG)
        {
            return DFood.FOOD_ID_EGG;
        }
        else
        {
            // EVENT_HALF_TIME (0) and -1 have no matching food and return -1.
            return -1;
        }
    }

}
