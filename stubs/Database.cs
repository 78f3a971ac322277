// Stand-in for the CMap SDK (geo database and compound storage interop): written for this project from
// its callers, not the maker's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using CMapSDKInterop.CompStorage;
using CMapSDKInterop.GeoDict2;

namespace CMapSDKInterop.GeoDatabase
{
    public enum SupplementarySectionIDs
    {
        PRSP_TERRAIN = 1,
        PRSP_PORTS_MARINAS = 2,
        PRSP_TIDES = 3,
        PRSP_ROADS_POI = 4,
        PRSP_GMDSS_AREAS = 5,
        PRSP_SAR_STATIONS = 6
    }

    public interface IGeoObject
    {
        /// <summary>
        /// The attribute of that code; null when the object has none.
        /// </summary>
        IGeoAttribute GetAttribute(int code);
        int AttributeCount { get; }
        IGeoAttribute GetAttributeByIndex(int index);
        string ClassAcronym { get; }
    }

    public interface IGeoAttribute
    {
        /// <summary>
        /// The value: a double for numbers, a string for text.
        /// </summary>
        void VariantValue(out object value);
        int Code { get; }
        string Acronym { get; }
        string Name { get; }
    }

    public interface IGeoDatabase
    {
        IGeoObject GetObjectByGUID(ref Guid id);
    }

    public interface IGeoDatabaseInternal
    {
        void GetStorage(out object storage);
    }

    public interface ICM93v3GeoDatabaseSupplementaryDataManager
    {
        uint GetSectionState(SupplementarySectionIDs id);
    }

    /// <summary>
    /// A chart opened from its XML file: the objects, the compilation scale, the supplementary sections'
    /// state and the storage of the chart's folder.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class CM93v3Database : IGeoDatabase, IGeoDatabaseInternal, ICM93v3GeoDatabaseSupplementaryDataManager
    {
        private readonly Dictionary<Guid, ChartObject> _ById = new Dictionary<Guid, ChartObject>();
        private readonly HashSet<SupplementarySectionIDs> _SectionsOn = new HashSet<SupplementarySectionIDs>();

        internal CM93v3Database(string chartFile)
        {
            FileName = Path.GetFullPath(chartFile);
            Objects = new List<ChartObject>();
            XmlDocument doc = new XmlDocument();
            doc.Load(FileName);
            XmlElement root = doc.DocumentElement;
            CompilationScale = ParseDouble(root.GetAttribute("Scale"));
            foreach (XmlElement e in root.SelectNodes("Object"))
            {
                ChartObject o = new ChartObject(new Guid(e.GetAttribute("Guid")), e.GetAttribute("Class"),
                    ParseDouble(e.GetAttribute("Lat")), ParseDouble(e.GetAttribute("Lon")));
                string section = e.GetAttribute("Section");
                if (section.Length > 0)
                {
                    o.Section = (SupplementarySectionIDs)Enum.Parse(typeof(SupplementarySectionIDs), section);
                }
                foreach (XmlElement a in e.SelectNodes("Attribute"))
                {
                    string text = a.GetAttribute("Value");
                    double number;
                    object value = double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)
                        ? (object)number : text;
                    o.Attributes.Add(new ChartAttribute(a.GetAttribute("Acronym"), value));
                }
                Objects.Add(o);
                _ById[o.Id] = o;
            }
        }

        internal string FileName { get; private set; }

        internal double CompilationScale { get; private set; }

        internal List<ChartObject> Objects { get; private set; }

        internal bool IsVisible(ChartObject o)
        {
            return o.Section == null || _SectionsOn.Contains(o.Section.Value);
        }

        internal void SetSection(int id, bool on)
        {
            if (on)
            {
                _SectionsOn.Add((SupplementarySectionIDs)id);
            }
            else
            {
                _SectionsOn.Remove((SupplementarySectionIDs)id);
            }
        }

        public IGeoObject GetObjectByGUID(ref Guid id)
        {
            ChartObject o;
            return _ById.TryGetValue(id, out o) ? o : null;
        }

        public void GetStorage(out object storage)
        {
            storage = new FolderStorage(Path.GetDirectoryName(FileName));
        }

        public uint GetSectionState(SupplementarySectionIDs id)
        {
            return _SectionsOn.Contains(id) ? 1u : 0u;
        }

        private static double ParseDouble(string text)
        {
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }

    internal class ChartObject : IGeoObject
    {
        internal ChartObject(Guid id, string classAcronym, double lat, double lon)
        {
            Id = id;
            ClassAcronym = classAcronym;
            Lat = lat;
            Lon = lon;
            Attributes = new List<ChartAttribute>();
        }

        internal Guid Id { get; private set; }
        internal double Lat { get; private set; }
        internal double Lon { get; private set; }
        internal SupplementarySectionIDs? Section { get; set; }
        internal List<ChartAttribute> Attributes { get; private set; }

        public string ClassAcronym { get; private set; }

        public int AttributeCount
        {
            get { return Attributes.Count; }
        }

        public IGeoAttribute GetAttributeByIndex(int index)
        {
            return Attributes[index];
        }

        public IGeoAttribute GetAttribute(int code)
        {
            return Attributes.Find(a => a.Code == code);
        }

        /// <summary>
        /// The attribute's value as a number; null when missing or not a number.
        /// </summary>
        internal double? Number(string acronym)
        {
            ChartAttribute a = Attributes.Find(x => x.Acronym == acronym);
            return a != null && a.Value is double ? (double?)(double)a.Value : null;
        }

        internal string Text(string acronym)
        {
            ChartAttribute a = Attributes.Find(x => x.Acronym == acronym);
            return a == null ? null : Convert.ToString(a.Value, CultureInfo.InvariantCulture);
        }
    }

    internal class ChartAttribute : IGeoAttribute
    {
        internal ChartAttribute(string acronym, object value)
        {
            Acronym = acronym;
            Value = value;
        }

        internal object Value { get; private set; }

        public string Acronym { get; private set; }

        public int Code
        {
            get { return GeoDictionary.AttributeCode(Acronym); }
        }

        public string Name
        {
            get { return GeoDictionary.AttributeName(Acronym); }
        }

        public void VariantValue(out object value)
        {
            value = Value;
        }
    }
}

namespace CMapSDKInterop.CompStorage
{
#pragma warning disable 0618 // the callers use System.Runtime.InteropServices.STATSTG (cbSize is long)
    public interface IStorage
    {
        /// <summary>
        /// Opens the named stream; FileNotFoundException when there is none.
        /// </summary>
        void OpenStream(string name, IntPtr reserved1, uint mode, uint reserved2, out IStream stream);
    }

    public interface IStream
    {
        void Stat(out STATSTG stat, int flag);

        /// <summary>
        /// Reads up to count bytes into buffer; returns the number read.
        /// </summary>
        uint Read(byte[] buffer, uint count);
    }

    /// <summary>
    /// A storage over the files of one folder.
    /// </summary>
    internal class FolderStorage : IStorage
    {
        private readonly string _Folder;

        internal FolderStorage(string folder)
        {
            _Folder = folder;
        }

        public void OpenStream(string name, IntPtr reserved1, uint mode, uint reserved2, out IStream stream)
        {
            string path = Path.Combine(_Folder, Path.GetFileName(name ?? string.Empty));
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("No such stream in the storage", name);
            }
            stream = new FileBytesStream(Path.GetFileName(path), File.ReadAllBytes(path));
        }
    }

    /// <summary>
    /// A stream over a file's bytes, read whole when opened so that no file handle stays open.
    /// </summary>
    internal class FileBytesStream : IStream
    {
        private readonly string _Name;
        private readonly byte[] _Data;
        private int _Position;

        internal FileBytesStream(string name, byte[] data)
        {
            _Name = name;
            _Data = data;
        }

        public void Stat(out STATSTG stat, int flag)
        {
            stat = new STATSTG();
            stat.pwcsName = _Name;
            stat.type = 2; // STGTY_STREAM
            stat.cbSize = _Data.Length;
        }

        public uint Read(byte[] buffer, uint count)
        {
            int n = Math.Min((int)Math.Min(count, (uint)buffer.Length), _Data.Length - _Position);
            Array.Copy(_Data, _Position, buffer, 0, n);
            _Position += n;
            return (uint)n;
        }
    }
}
