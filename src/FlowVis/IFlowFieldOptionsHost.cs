namespace flowvis
{
	/// <summary>
	/// What FlowFieldOptions asks of its host: recalculate (or hide) the active document's streamlines.
	/// </summary>
	public interface IFlowFieldOptionsHost
	{
		void calculateFlowField(bool enable);
	}
}
