/*
 * Parses the text header of a .gri file into the dataset's three dimensions, scalar count,
 * time-step count and time-step spacing, and throws when it does not start with SN4DB.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace FlowVis
{
    public partial class Dataset
    {
        /// <summary>
        /// Reads the 40 byte ASCII header "SN4DB dimX dimY dimZ nScalars nTimeSteps dt" of a .gri file.
        /// </summary>
        private void loadGRIHeader(BinaryReader n_FileReader)
        {
            // Splitting on spaces, tabs, line breaks and NUL, with empty entries dropped, lets any
            // of them pad the fixed-length header.
            string[] t_Items = Encoding.ASCII.GetString(n_FileReader.ReadBytes(HEADERLENGTH))
                .Split(new char[] { ' ', '\t', '\r', '\n', '\0' }, StringSplitOptions.RemoveEmptyEntries);

            if (t_Items.Length < 7 || t_Items[0] != "SN4DB")
            {
                throw new Exception("The file has no valid SN4DB header!");
            }

            // UInt16.Parse throws OverflowException for negative values or values above 65535, and
            // FormatException for non-digits.
            m_VolumeDimension[0] = UInt16.Parse(t_Items[1], CultureInfo.InvariantCulture);
            m_VolumeDimension[1] = UInt16.Parse(t_Items[2], CultureInfo.InvariantCulture);
            m_VolumeDimension[2] = UInt16.Parse(t_Items[3], CultureInfo.InvariantCulture);
            m_NumOfSDatasets = UInt16.Parse(t_Items[4], CultureInfo.InvariantCulture);
            m_NumOfTimeSteps = UInt16.Parse(t_Items[5], CultureInfo.InvariantCulture);
            m_TimeStepDifference = Single.Parse(t_Items[6], CultureInfo.InvariantCulture);
        }
    }
}
