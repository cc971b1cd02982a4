/*
 * Gives the outcome of an RXL import: Ok is 0, and the road failures take 1 to 12.
 */
namespace App.Services.Utils {
    public enum ImportRXLStatus {
        Ok,
        Failed_NotSupportMutilTransverse,
        Failed_NotSupportSpiralType,
        Failed_NotSupportApplySuperelevation,
        Failed_NotSupportApplyWidening,
        Failed_NotFoundHorizontal,
        Failed_TypeNotMatch,
        Failed_NotSupportRoadScale,
        Failed_NotFoundFile,
        Failed_BadFile,
        Failed_ParseError,
        Failed_AlreadyExist,
        Failed_CreateFailed,
        /// <summary>
        /// ParseFailed equals Failed_ParseError (10). A member after it with no explicit value
        /// would take 11, the value of Failed_AlreadyExist.
        /// </summary>
        ParseFailed = Failed_ParseError,
        // Outcomes of the parts of an RXL file other than roads.
        GeoidAddedMissingUsernameOrPassword = Failed_CreateFailed + 1,
        /// <summary>
        /// These non-road outcomes run on from 14 up to OpticalCreated at 23.
        /// </summary>
        GnssPairAddedMissingRtkRefStationId,
        GnssPairAddedMissingLpropsAddonId,
        GnssPairCreated,
        GnssPairCreatedAlreadyExist,
        HeightTypeAlreadyExist,
        HeightTypeCreated,
        LineNamingProfileAlreadyExist,
        LineNamingProfileCreated,
        OpticalCreatedAlreadyExist,
        OpticalCreated
    };
}
