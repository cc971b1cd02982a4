/*
 * Gets and sets the current OpticalTarget. SetTarget reports success as a bool, and
 * OnTargetChanged passes an OpticalTarget to subscribers.
 */
using App.Services.Utils;
using System;
using Brimeto.Ems.Lsi;

namespace App.Services.Interface
{
    public interface ITargetService : IService
    {
        OpticalTarget GetTarget();

        bool SetTarget(OpticalTarget target);

        event Action<OpticalTarget> OnTargetChanged;
    }
}
