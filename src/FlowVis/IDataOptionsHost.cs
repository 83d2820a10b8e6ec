namespace flowvis
{
	/// <summary>
	/// What DataOptions asks of its host: show, hide or delete the document of an additional file.
	/// </summary>
	public interface IDataOptionsHost
	{
		void ShowDocument(string name);
		void HideDocument(string name);
		bool DeleteData(string name);
	}
}
