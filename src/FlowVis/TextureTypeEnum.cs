namespace Flowvis
{
	/// <summary>
	/// Streamline textures, in the order of cmbTexture's items (Keine, Weich, Unterbrochen).
	/// </summary>
	enum TextureTypeEnum
	{
		NONE,
		SINE,
		FADE
	}
}
