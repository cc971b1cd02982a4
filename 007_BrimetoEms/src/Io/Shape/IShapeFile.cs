namespace Brimeto.Ems.Io.Shape
{
    using System;
    using System.Collections.Generic;
    using Brimeto.Ems.Cross;

    [Code(Developers.Joshua)]
    public interface IDBData
    {
        DBFFieldType Type { get; }
        Object Data { get; }

        /// <summary>
        /// dbf is an open native database handle, and index is the record row while fieldIndex is
        /// the column.
        /// </summary>
        bool WriteData(IntPtr dbf, int index, int fieldIndex);
    }

    [Code(Developers.Joshua)]
    public interface IDBDataBuilder
    {
        /// <summary>
        /// Creates the value that matches type, so o must fit that type.
        /// </summary>
        IDBData CreateData(DBFFieldType type, object o);
        IDBData CreateDataString(string o);
        IDBData CreateDataInteger(int o);
        IDBData CreateDataDouble(double o);
        IDBData CreateDataLogical(bool o);
        IDBData CreateDataInvalid();
    }

    [Code(Developers.Joshua)]
    public interface IDBFieldInfo
    {
        DBFFieldType Type { get; set; }
        string Name { get; set; }
        int Width { get; set; }
        int Decimals { get; set; }
    }

    [Code(Developers.Joshua)]
    public interface IDBFieldTypes
    {
        void Add(DBFFieldType type, string name, int width, int decimals);
        /// <summary>
        /// The default widths are character counts for each column in the database file, and a
        /// double gets 16 characters with 4 of them decimals.
        /// </summary>
        void AddString(string name, int width = 64);
        void AddInteger(string name, int width = 8);
        void AddDouble(string name, int width = 16, int decimals = 4);
        void AddLogic(string name);
        void AddInvalid(string name);
        IDBFieldInfo At(int index);
        int Count { get; }
        void Clear();
    }

    [Code(Developers.Joshua)]
    public interface IShape
    {
        /// <summary>
        /// These field types describe what MetaData must match, and IsMetaDataOk checks that match
        /// before writing.
        /// </summary>
        IDBFieldTypes DBFTypes { get; }

        /// <summary>
        /// get shape id (record number.)
        /// </summary>
        int Id { get; }

        bool IsMetaDataOk();
        /// <summary>
        /// There is one entry for each field in DBFTypes, in the same order.
        /// </summary>
        List<IDBData> MetaData { get; set; }
        ShapeType Type { get; }
    }

    [Code(Developers.Joshua)]
    public interface IShapeBuilder
    {
        /// <summary>
        /// Each shape is created with the same field types as the file it goes into, so that its
        /// metadata matches the database columns.
        /// </summary>
        IShapeNull CreateShapeNull(IDBFieldTypes dbfieldTypes);
        IShapePoint CreateShapePoint(IDBFieldTypes dbfieldTypes);
        IShapePointM CreateShapePointM(IDBFieldTypes dbfieldTypes);
        IShapePointZ CreateShapePointZ(IDBFieldTypes dbfieldTypes);
        IShapeMultiPoint CreateShapeMultiPoint(IDBFieldTypes dbfieldTypes);
        IShapeMultiPointM CreateShapeMultiPointM(IDBFieldTypes dbfieldTypes);
        IShapeMultiPointZ CreateShapeMultiPointZ(IDBFieldTypes dbfieldTypes);
        IShapePolygon CreateShapePolygon(IDBFieldTypes dbfieldTypes);
        IShapePolygonM CreateShapePolygonM(IDBFieldTypes dbfieldTypes);
        IShapePolygonZ CreateShapePolygonZ(IDBFieldTypes dbfieldTypes);
        IShapePolyLine CreateShapePolyLine(IDBFieldTypes dbfieldTypes);
        IShapePolyLineM CreateShapePolyLineM(IDBFieldTypes dbfieldTypes);
        IShapePolyLineZ CreateShapePolyLineZ(IDBFieldTypes dbfieldTypes);
        IShapeMultiPatch CreateShapeMultiPatch(IDBFieldTypes dbfieldTypes);
    }

    [Code(Developers.Joshua)]
    public interface IShapeDB : IDisposable
    {
        /// <summary>
        /// close file.
        /// </summary>
        void Close();
        /// <summary>
        /// create new dbf file.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="dbfTypeTypes"></param>
        /// <returns>true if successfully created new dbf file, else false.</returns>
        bool Create(String path, IDBFieldTypes dbfTypeTypes);

        /// <summary>
        /// get dbf field attributes data.
        /// </summary>
        IDBFieldTypes DBFTypes { get; }

        /// <summary>
        /// get number of fields.
        /// </summary>
        int FieldCount { get; }

        /// <summary>
        /// get field name at index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        string GetFieldName(int index);
        /// <summary>
        /// get field type at index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        DBFFieldType GetFieldType(int index);
        /// <summary>
        /// check is open or not.
        /// </summary>
        bool IsOpen { get; }
        /// <summary>
        /// open file by path.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        bool Open(String path);
        /// <summary>
        /// read index-th data object.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        List<IDBData> ReadObjectData(int index);
        /// <summary>
        /// get number of records.
        /// </summary>
        int RecordCount { get; }
        /// <summary>
        /// write data object in the first empty position.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        bool WriteObjectData(IShape s);
    }

    [Code(Developers.Joshua)]
    public interface IShapeFile : IDisposable
    {
        /// <summary>
        /// get max  value.
        /// </summary>
        double BoundingBoxMMax { get; }
        /// <summary>
        /// get min bounding box M value.
        /// </summary>
        double BoundingBoxMMin { get; }
        /// <summary>
        /// get max bounding box X value.
        /// </summary>
        double BoundingBoxXMax { get; }
        /// <summary>
        /// get min  value.
        /// </summary>
        double BoundingBoxXMin { get; }
        /// <summary>
        /// get max  value.
        /// </summary>
        double BoundingBoxYMax { get; }
        /// <summary>
        /// get min  value.
        /// </summary>
        double BoundingBoxYMin { get; }
        /// <summary>
        /// get max  value.
        /// </summary>
        double BoundingBoxZMax { get; }
        /// <summary>
        /// get min  value.
        /// </summary>
        double BoundingBoxZMin { get; }
        /// <summary>
        /// close file.
        /// </summary>
        void Close();
        /// <summary>
        /// get total shapes number.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// create new .shp/.shx/.prj/.dbf file.
        /// </summary>
        /// <param name="path">file path.</param>
        /// <param name="type">the shape type of the file object(shp/shx).</param>
        /// <param name="dbFieldTypes">field attributes data for database file(dbf).</param>
        /// <returns></returns>
        bool Create(string path, ShapeType type, IDBFieldTypes dbFieldTypes);

        /// <summary>
        /// get database file handler.
        /// </summary>
        IShapeDB DB { get; }

        /// <summary>
        /// check database file is open or not.
        /// </summary>
        bool IsDBOpen { get; }
        /// <summary>
        /// check file is open or not.
        /// </summary>
        bool IsOpen { get; }
        /// <summary>
        /// open .shp file by path.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        bool Open(string path);
        /// <summary>
        /// read shape object at index-th.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        IShape ReadObject(int index);
        /// <summary>
        /// write shape object to shp file
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        int WriteObject(IShape s);

        /// <summary>
        /// get shape type.
        /// </summary>
        ShapeType ShapeType { get; }
        string ToString();
    }

    [Code(Developers.Joshua)]
    public interface IShapeFileMgr
    {
        /// <summary>
        /// Returns a file object that is not yet opened, so call Create or Open before using it.
        /// </summary>
        IShapeFile CreateShapeFile();

        IDBFieldTypes CreateDBFieldTypes();

        IShapeBuilder ShapeBuilder { get; }
        IDBDataBuilder DBDataBuilder { get; }
    }

    [Code(Developers.Joshua)]
    public interface IShapeMultiPoint : IShape
    {
        double BoundingBoxXMax { get; set; }
        double BoundingBoxXMin { get; set; }
        double BoundingBoxYMax { get; set; }
        double BoundingBoxYMin { get; set; }
        int NumPoints { get; }
        void SetNumPoints(int num);
        double[] X { get; }
        double[] Y { get; }
    }

    /// <summary>
    /// Adds a measure value M for each point, and M is parallel to the X and Y arrays.
    /// </summary>
    [Code(Developers.Joshua)]
    public interface IShapeMultiPointM : IShapeMultiPoint, IShape
    {
        double BoundingBoxMMax { get; set; }
        double BoundingBoxMMin { get; set; }
        double[] M { get; }
    }

    /// <summary>
    /// Z is parallel to X, Y and M, so all four arrays have NumPoints entries.
    /// </summary>
    [Code(Developers.Joshua)]
    public interface IShapeMultiPointZ : IShapeMultiPointM, IShapeMultiPoint, IShape
    {
        double BoundingBoxZMax { get; set; }
        double BoundingBoxZMin { get; set; }
        double[] Z { get; }
    }

    [Code(Developers.Joshua)]
    public interface IShapePoint : IShape
    {
        double X { get; set; }
        double Y { get; set; }
    }

    [Code(Developers.Joshua)]
    public interface IShapePointM : IShapePoint, IShape
    {
        double M { get; set; }
    }

    [Code(Developers.Joshua)]
    public interface IShapePointZ : IShapePointM, IShapePoint, IShape
    {
        double Z { get; set; }
    }
}
