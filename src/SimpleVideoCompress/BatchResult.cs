/*
 * Plain record of an input path, output path, message and error flag, with strings defaulting to
 * empty.
 */
using System.Windows.Forms;

namespace SimpleVideoCompress
{
    public class BatchResult
    {
        public string InputFilepath = "";
        public string Outfilepath = "";
        public string Msg = "";
        public bool HasError = false;
    }


}
