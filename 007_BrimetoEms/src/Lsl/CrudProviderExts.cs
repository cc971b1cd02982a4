/*
 * Extension methods that wrap ICrudProvider calls and turn their outcome into a ReturnCode. Each
 * method compares the provider's result with the matching failure constant in Constants. On any
 * exception it logs to the "SQL" logger and returns an error code instead of rethrowing, so
 * callers only need to branch on the returned code.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Bsi.Data;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Lsl
{
    [Code(Developers.Peter)]
    internal static class CrudProviderExts
    {
        /// <summary>
        /// Returns Ok_Updated unless Update yields Constants.DBUpdateFailed, which maps to
        /// Error_Internal_OperationFailed. An exception maps to Error_Logic_NotFound, not to an
        /// internal error.
        /// </summary>
        public static ReturnCode LogicUpdate<T>(this ICrudProvider crud, T obj) where T : class
        {
            try
            {
                if (crud.Update(obj) != Constants.DBUpdateFailed) return ReturnCode.Ok_Updated;
                return ReturnCode.Error_Internal_OperationFailed;
            }
            catch (Exception ex)
            {
                Log.Logger("SQL").ErrorException("Error in LogicUpdate of Crud", ex);
                return ReturnCode.Error_Logic_NotFound;
            }
        }

        /// <summary>
        /// Uses the same mapping as the single-object overload, but for one Update call over the
        /// whole sequence, so one code covers every item.
        /// </summary>
        public static ReturnCode LogicUpdate<T>(this ICrudProvider crud, IEnumerable<T> obj) where T : class
        {
            try
            {
                if (crud.Update(obj) != Constants.DBUpdateFailed) return ReturnCode.Ok_Updated;
                return ReturnCode.Error_Internal_OperationFailed;
            }
            catch (Exception ex)
            {
                Log.Logger("SQL").ErrorException("Error in LogicUpdate of Crud", ex);
                return ReturnCode.Error_Logic_NotFound;
            }
        }


        /// <summary>
        /// A DBDeleteFailed result is reported as Error_Logic_NotFound and an exception as
        /// Error_Internal. Success gives Ok_Accepted.
        /// </summary>
        public static ReturnCode LogicDelete<T>(this ICrudProvider crud, object key) where T : class
        {
            try
            {
                if (crud.Delete<T>(key) != Constants.DBDeleteFailed) return ReturnCode.Ok_Accepted;
                return ReturnCode.Error_Logic_NotFound;
            }
            catch (Exception ex)
            {
                Log.Logger("SQL").ErrorException("Error in LogicDelete of Crud", ex);
                return ReturnCode.Error_Internal;
            }
        }

        /// <summary>
        /// value is set on every path: the read object with Ok, or default (null) when Read returns
        /// null (Error_Logic_NotFound) or throws (Error_Internal).
        /// </summary>
        public static ReturnCode LogicTryGet<T>(this ICrudProvider crud, object key, out T value) where T : class
        {
            try
            {
                var obj = crud.Read<T>(key);
                if (obj == null)
                {
                    value = default(T);
                    return ReturnCode.Error_Logic_NotFound;
                }
                value = obj;
                return ReturnCode.Ok;
            }
            catch (Exception ex)
            {
                Log.Logger("SQL").ErrorException("Error in LogicTryGet of Crud", ex);
                value = default(T);
                return ReturnCode.Error_Internal;
            }
        }


        /// <summary>
        /// An exception during Create is reported as Error_Logic_Conflict, while a DBCreateFailed
        /// result gives Error_Internal_OperationFailed. The sequence overload below maps codes the
        /// same way.
        /// </summary>
        public static ReturnCode LogicCreate<T>(this ICrudProvider crud, T obj) where T : class
        {
            try
            {
                if (crud.Create(obj) != Constants.DBCreateFailed) return ReturnCode.Ok_Created;
                return ReturnCode.Error_Internal_OperationFailed;
            }
            catch (Exception ex)
            {
                Log.Logger("SQL").ErrorException("Error in LogicCreate of Crud", ex);
                return ReturnCode.Error_Logic_Conflict;
            }
        }

        public static ReturnCode LogicCreate<T>(this ICrudProvider crud, IEnumerable<T> obj) where T : class
        {
            try
            {
                if (crud.Create(obj) != Constants.DBCreateFailed) return ReturnCode.Ok_Created;
                return ReturnCode.Error_Internal_OperationFailed;
            }
            catch (Exception ex)
            {
                Log.Logger("SQL").ErrorException("Error in LogicCreate of Crud", ex);
                return ReturnCode.Error_Logic_Conflict;
            }
        }
    }
}
