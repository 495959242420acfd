namespace EventFramework
{
	public enum EventID
	{
		OnClickRocket,
		OnClickBoomb,
		OnClickPower,
		OnTriggerStars,
		OnTriggerScore
	}
}
