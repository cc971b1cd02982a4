/*
 * Plain parameter holders, each deriving from ActivityNavParam, that carry the data one screen
 * hands to another when navigating. They have no behaviour: the caller fills the public fields and
 * the target screen reads them. Nothing is validated, so a receiver sees defaults (null for
 * references) for any field the caller leaves unset.
 */
using App.Services;
using App.Services.Poco;
using App.Services.Utils;
using System.Collections.Generic;

namespace App.Droid.Utils
{
    public class JobParam : ActivityNavParam
    {
        public JobOperationType operationType;

    }

    public class CoordSysParam : ActivityNavParam
    {
        public CoordSysPoco coordSysPoco;
        public string datum;
    }

    public class ImportExportCustomizationParam : ActivityNavParam
    {
        public ImportExport importExport;
        public List<string> template;
    }

    public class ViewDefinePointsParam : ActivityNavParam
    {
        public List<PointPoco> points;
        public NamePoco localCoor;
    }

    /// <summary>
    /// Several of the view parameters pair a mode enum with the job's NamePoco, so the target
    /// screen knows both which listing to show and for which job.
    /// </summary>
    public class ViewPointsParam : ActivityNavParam
    {
        public ViewPointsType viewPointsType;
        public NamePoco jobPoco;
        public DxfConfiguration dxfConfiguration;
    }

    public class RoverBaseConfigParam : ActivityNavParam
    {
        public BaseRover roverBaseType;
        public ViewRoverConfigurationsType viewRoverConfigurationsType;
    }

    public class ViewLinesParam : ActivityNavParam
    {
        public ViewLinesType viewLinesType;
        public NamePoco jobPoco;
    }

    public class ViewArcsParam : ActivityNavParam
    {
        public ViewArcsType viewArcsType;
        public NamePoco jobPoco;
    }

    public class ViewTransitionsParam : ActivityNavParam
    {
        public ViewTransitionsType viewTransitionsType;
        public NamePoco jobPoco;
    }

    public class ViewTraversesParam : ActivityNavParam
    {
        public NamePoco jobPoco;
        public ViewTraversesType viewTraversesType;
    }

    public class ViewAlignmentsParam : ActivityNavParam
    {
        public NamePoco jobPoco;
        public ViewAlignmentsType viewAlignmentsType;
    }

    public class ViewTraverseDetailParam : ActivityNavParam
    {
        public NamePoco jobPoco;
        public ViewTraverseDetailType viewTraverseDetailType;
    }

    /// <summary>
    /// This parameter and the cross-section one carry only the mode and no job.
    /// </summary>
    public class ViewRoadsParam : ActivityNavParam
    {
        public ViewRoadsType viewRoadsType;
    }

    public class ViewCrossSectionsParam : ActivityNavParam
    {
        public ViewCrossSectionsType viewCrossSectionsType;
    }

    public class PreviewPointsParam : ActivityNavParam
    {
        public int layerId;
    }
}
