using Autodesk.Revit.DB;
using System.IO;
using System.Linq;

namespace LibraryRevit.Paths
{
    /// <summary>
    /// Universal methods for get important standard path
    /// </summary>
    public class StandardPath
    {
        /// <summary>
        /// Return Path for 01-TEP File from a Revit Document object
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static string ReturnPathTep(Document doc)
        {
            string _pathOrigen = string.Empty;
            //Get path from raiz level document
            if (!doc.IsWorkshared)
            {
                _pathOrigen = doc.PathName;
            }
            else
            {
                ModelPath modelPath = doc.GetWorksharingCentralModelPath();
                _pathOrigen = ModelPathUtils.ConvertModelPathToUserVisiblePath(modelPath);
            }
            // An unsaved model has an empty path, and the string overload then returns an empty
            // string.
            if (!string.IsNullOrEmpty(_pathOrigen))
                _pathOrigen = Path.GetDirectoryName(_pathOrigen);
            return ReturnPathTep(_pathOrigen);
        }
        /// <summary>
        /// Return Path for 01-TEP File from a string path
        /// </summary>
        /// <param name="pathOrigen"></param>
        /// <returns></returns>
        public static string ReturnPathTep(string pathOrigen)
        {
            string _path = string.Empty;
            string pathContractual = string.Empty;

            if (string.IsNullOrEmpty(pathOrigen))
                return string.Empty;

            _path = pathOrigen;
            // Inputs shorter than 3 characters, such as a bare drive letter, are rejected.
            if (pathOrigen.Length < 3)
                return string.Empty;

            //For to search 01-TEP folder
            for (int i = 0; i < 4; i++)
            {
                if (string.IsNullOrEmpty(_path))
                    return string.Empty;

                pathContractual = Path.Combine(_path, "01-TEP");
                if (Directory.Exists(pathContractual))
                {
                    return pathContractual;
                }
                else
                {
                    // At a root this becomes null, which ends the search at the next check.
                    _path = Path.GetDirectoryName(_path);
                }
            }
            return string.Empty;
        }
    }
}
