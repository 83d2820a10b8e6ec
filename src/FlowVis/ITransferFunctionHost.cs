namespace flowvis
{
	/// <summary>
	/// The host of the Color LUT window; the window calls nothing on it yet.
	/// </summary>
	public interface ITransferFunctionHost
	{
	}
}
