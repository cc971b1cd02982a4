// Wire layout derived from the callers in this assembly; the type id is not known from these files and is a free id of this assembly.
using Brimeto.Core.Core;
using Brimeto.Types.Devices;
using Brimeto.Types;

namespace Brimeto.Core.Battery
{
    /// <summary>
    /// Power state of the instrument: AC line, main and backup battery.
    /// </summary>
    [Data]
    internal class BatteryStatus : FieldValueType
    {
        private EnumField<Ac> acLine = new EnumField<Ac>();
        private EnumField<Flag> batteryFlag = new EnumField<Flag>();
        private TU8 batteryLifePercent = new TU8();
        private TS32 batteryCurrent = new TS32();
        private TS32 batteryAverageCurrent = new TS32();
        private EnumField<Flag> backupBatteryFlag = new EnumField<Flag>();
        private TU8 backupBatteryLifePercent = new TU8();
        private TD32 backupBatteryVoltage = new TD32();

        public const ushort TypeId = 0x6001;

        public Ac AcLine { get { return acLine.Value; } set { acLine.Value = value; } }

        public Flag BatteryFlag { get { return batteryFlag.Value; } set { batteryFlag.Value = value; } }

        public TU8 BatteryLifePercent { get { return batteryLifePercent; } set { batteryLifePercent = value; } }

        public TS32 BatteryCurrent { get { return batteryCurrent; } set { batteryCurrent = value; } }

        public TS32 BatteryAverageCurrent { get { return batteryAverageCurrent; } set { batteryAverageCurrent = value; } }

        public Flag BackupBatteryFlag { get { return backupBatteryFlag.Value; } set { backupBatteryFlag.Value = value; } }

        public TU8 BackupBatteryLifePercent { get { return backupBatteryLifePercent; } set { backupBatteryLifePercent = value; } }

        public TD32 BackupBatteryVoltage { get { return backupBatteryVoltage; } set { backupBatteryVoltage = value; } }

        public override ushort Type_Id => TypeId;

        protected override ICalrivoTypeSerialize[] Fields => new ICalrivoTypeSerialize[] { acLine, batteryFlag, batteryLifePercent, batteryCurrent, batteryAverageCurrent, backupBatteryFlag, backupBatteryLifePercent, backupBatteryVoltage };
    }
}
