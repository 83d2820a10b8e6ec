namespace flowvis
{
	/// <summary>
	/// What BackgroundOptions asks of its host: recalculate (or hide) the active document's background.
	/// </summary>
	public interface IBackgroundOptionsHost
	{
		void calculateBackground(bool enable);
	}
}
