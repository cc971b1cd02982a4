/*
 * Classifies ReturnCode values by the band of their integer value: 200–399 success, 400–499 logic
 * error, 500–599 internal error, and 600 and above driver error. Codes below 200 match none of the
 * four checks.
 */
using Brimeto.Ems.Cross;
using System;

namespace Brimeto.Ems.Definition
{
    public static class ReturnCodeExt
    {
        public static string GetReason(this ReturnCode code)
        {
            return (code as Enum).GetDesc();
        }

        public static bool IsSuccess(this ReturnCode code)
        {
            return (int)code >= 200 && (int)code < 400;
        }

        public static bool IsLogicError(this ReturnCode code)
        {
            return (int)code >= 400 && (int)code < 500;
        }

        public static bool IsInternalError(this ReturnCode code)
        {
            return (int)code >= 500 && (int)code < 600;
        }

        public static bool IsDriverError(this ReturnCode code)
        {
            return (int)code >= 600;
        }
    }
}
