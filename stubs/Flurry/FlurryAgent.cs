// Stand-in for the Flurry analytics agent: takes the events the game logs; nothing is sent.
public class FlurryAgent
{
	public static readonly FlurryAgent Instance = new FlurryAgent();
	public void logEvent(string eventName) { }
}
