namespace flowvis
{
	/// <summary>
	/// Process-wide settings held in static fields; every instance shares them, so the constructor
	/// does nothing.
	/// </summary>
	public class Config
	{
		public Config()
		{

		}
		#region helper variables
		/// <summary>
		/// All values start at zero or false until a dataset is loaded and sets them, so a reader
		/// must not divide by a scale or dimension before then.
		/// </summary>
		static private double _scaleX = 0;
		static private double _scaleY = 0;
		static private bool _dataSetLoaded = false;
		static private int _xDim=0;
		static private int _yDim=0;
		static private int _zDim=0;
		static private int _maxStepWidth =0;
		static private int _maxStepHeight=0;
		#endregion
		#region Setter&Getter

		/// <summary>
		///  The maximal step width (for ReadArea)
		/// </summary>
		static public int MaxStepWidth
		{
			get
			{
				return _maxStepWidth;
			}
			set
			{
				_maxStepWidth = value;
			}
		}
		/// <summary>
		///  The maximal step height (for ReadArea)
		/// </summary>
		static public int MaxStepHeight
		{
			get
			{
				return _maxStepHeight;
			}
			set
			{
				_maxStepHeight = value;
				}
		}

		/// <summary>
		///  The grid size for x axis.
		/// </summary>
		static public int xDim
		{
			get
			{
				return _xDim;
			}
			set
			{
				_xDim =value;
			}
		}
		/// <summary>
		///  The grid size for y axis.
		/// </summary>
		static public int yDim
		{
			get
			{
				return _yDim;
			}
			set
			{
				_yDim =value;
			}
		}
		/// <summary>
		///  The grid size for z axis.
		/// </summary>
		static public int zDim
		{
			get
			{
				return _zDim;
			}
			set
			{
				_zDim =value;
			}
		}
		/// <summary>
		///  Is a dataset loaded (needed for open elements)
		/// </summary>
		static public bool DataSetLoaded
		{
			// Stays false until some caller sets it; nothing here resets the dimensions or scales
			// when it goes back to false.
			get
			{
				return _dataSetLoaded;
			}
			set
			{
				_dataSetLoaded =value;
			}
		}

		/// <summary>
		///  The scale of dataset (in x direction)
		/// </summary>
		static public double scaleX
		{
			get
			{
				return _scaleX;
			}
			set
			{
				_scaleX =value;
			}
		}
		/// <summary>
		///  The scale of dataset (in y direction)
		/// </summary>
		static public double scaleY
		{
			get
			{
				return _scaleY;
			}
			set
			{
				_scaleY =value;
			}
		}
		#endregion
	}
}
