using System.Collections;
using System.Drawing;

namespace flowvis
{
	/// <summary>
	/// What a FlowFieldForm asks of its host: a new document for a crop, the crop options, the
	/// recalculation of its layers, the layer switches and the seeding.
	/// </summary>
	public interface IDocumentsHost
	{
		bool CreateNewDocumentOnChange { get; }
		bool RecalculateOnChange { get; }
		bool NewDocument(Rectangle calcArea, Size imgSize, Bitmap image, Bitmap bI, Bitmap ffI, Bitmap apI, string name, string filename, int nr, ArrayList spl);
		void calculateAll(bool back, bool flow, bool arrow);
		void NotifyBackOptions(bool enable);
		void NotifyFlowOptions(bool enable);
		void NotifyArrowOptions(bool enable);
		void NotifySeeding(bool append);
	}
}
