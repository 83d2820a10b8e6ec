namespace flowvis
{
	/// <summary>
	/// What ArrowPlotOptions asks of its host: recalculate (or hide) the active document's arrows.
	/// </summary>
	public interface IArrowPlotOptionsHost
	{
		void calculateArrowPlot(bool enable);
	}
}
