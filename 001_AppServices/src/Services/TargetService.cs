/*
 * Keeps one OpticalTarget as serialized text under the OpticalTarget configuration tag. GetTarget
 * reads and deserializes it, creating and storing a default target when none can be read.
 * SetTarget serializes and updates it and raises OnTargetChanged on success. Exceptions are logged
 * and come back as null or false instead of propagating.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ems.Lsi;
using System.Composition;
using App.Services.Interface;
using App.Services.Utils;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Cross;

namespace App.Services.Services
{
    [Shared]
    [Export(typeof(ITargetService))]
    public class TargetService : ServiceBase, ITargetService
    {
        public event Action<OpticalTarget> OnTargetChanged;

        private IConfigureManager configManager;

        [ImportingConstructor]
        public TargetService(IConfigureManager configManager)
        {
            this.configManager = configManager;
        }

        public OpticalTarget GetTarget()
        {
            try
            {
                string content;
                bool ret = configManager.TryGetValue(ConfigTags.OpticalTarget, out content).IsSuccess();
                if(!ret)
                {
                    // A failed lookup falls back to CreateTarget, which can itself return null, so
                    // callers must handle a null target even without an exception.
                    return CreateTarget();
                }
                return ServiceMethod.DeserialContent<OpticalTarget>(content);
            }
            catch(Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        public bool SetTarget(OpticalTarget target)
        {
            try
            {
                string content = ServiceMethod.SerialContent(target);
                var ret = configManager.Update(ConfigTags.OpticalTarget, content).IsSuccess();
                // The event fires only after the update reports success, on the caller's thread;
                // if a handler throws, the catch returns false although the stored value has
                // already changed.
                if(ret && OnTargetChanged != null)
                {
                    OnTargetChanged(target);
                }
                return ret;
            }
            catch(Exception e)
            {
                this.Logger().Error(e.ToString());
                return false;
            }
        }

        private OpticalTarget CreateTarget()
        {
            // The default is a prism target with the laser off; prism height and both prism
            // constants start as NaN, while TargetHightDR starts at 0.
            OpticalTarget target = new OpticalTarget
            {
                IsDR = false,
                TargetType = "Prism",
                IsLayserOn = false,
                TargetHightPrism = double.NaN,
                TargetHightDR = 0,
                PrismConstant = double.NaN,
                PrismConstantDisplay = double.NaN
            };
            string content = ServiceMethod.SerialContent(target);
            if (configManager.Add(ConfigTags.OpticalTarget, content, false).IsSuccess())
            {
                string targetContext;
                // The new entry is read back to confirm it; if that fails the entry is removed, so
                // the next GetTarget finds nothing and tries to create it again, and null is
                // returned.
                if(!configManager.TryGetValue(ConfigTags.OpticalTarget, out targetContext).IsSuccess())
                {
                    configManager.Remove(ConfigTags.OpticalTarget);
                    return null;
                }
                return target;
            }
            return null;
        }
    }
}
