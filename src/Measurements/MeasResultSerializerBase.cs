namespace Agilent.SA.Measurements
{
    using System.Collections.Generic;
    using Keysight.SA.Data;

    /// <summary>
    /// Base of the savers of a measurement's results: holds the measurement state, the keys of
    /// the parameters saved with the results and their display names, and the file type, and
    /// exports under the measurement's lock.
    /// </summary>
    public abstract class MeasResultSerializerBase
    {
        private readonly object m_syncRoot;
        private readonly string[] m_keys;
        private readonly DataDictionary m_dataDictionary;
        private readonly string m_appName;
        private readonly string m_measName;

        /// <summary>The header written at the top of a saved file.</summary>
        protected MeasResultFileHeader _fileHeader = new MeasResultFileHeader();

        /// <summary>File name extension, without the dot.</summary>
        protected string _fileExtension;

        /// <summary>Filter of the file dialog, as "Name(*.ext)|*.ext".</summary>
        protected string _fileNameFilter;

        /// <summary>Folder the file dialog opens in.</summary>
        protected string _initialDirectory;

        /// <summary>Whether a saved file can be read back.</summary>
        protected bool _importable;

        /// <summary>
        /// Holds the measurement's lock, the keys of the parameters saved with the results, the
        /// state and the names of the application and measurement.
        /// </summary>
        protected MeasResultSerializerBase(object syncRoot, string[] keys, DataDictionary dataDictionary, string appName, string measName)
        {
            m_syncRoot = syncRoot;
            m_keys = keys;
            m_dataDictionary = dataDictionary;
            m_appName = appName;
            m_measName = measName;
        }

        /// <summary>Start of the default file name.</summary>
        public string FilePrefix { get; set; }

        /// <summary>Display name of each saved key, by key.</summary>
        public Dictionary<string, string> NameConversionTable { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Writes the results of one measurement index to the file at path, holding the
        /// measurement's lock; true when written.
        /// </summary>
        public bool Export(string path, int index)
        {
            lock (m_syncRoot)
            {
                AddResults();
                return DoExport(path, index);
            }
        }

        /// <summary>Writes the file; true when written.</summary>
        protected abstract bool DoExport(string path, int idx);

        /// <summary>Adds the measurement's own results to what is saved.</summary>
        protected abstract void AddResults();

        /// <summary>
        /// The header of a saved file.
        /// </summary>
        public class MeasResultFileHeader
        {
            /// <summary>The kind of file, such as "MeasResult".</summary>
            public string FileType { get; set; }
        }
    }
}
