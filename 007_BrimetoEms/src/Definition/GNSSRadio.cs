/*
 * Describes a GNSS radio's settings. Each optional value is paired with a Has flag that marks
 * whether that value is present.
 */
using Brimeto.Ems.Cross;
using Brimeto.Ems.Bsi.Platform;

namespace Brimeto.Ems.Definition
{
  [Code(Developers.Jianlin)]
  public class GNSSRadio
  {
    public string Protocol
    {
      get;
      set;
    }

    public bool HasSpeed
    {
      get;
      set;
    }
    public int Speed
    {
      get;
      set;
    }

    public bool HasSensitivity
    {
      get;
      set;
    }
    public string Sensitivity
    {
      get;
      set;
    }

    public bool HasScrambler
    {
      get;
      set;
    }
    public bool Scrambler
    {
      get;
      set;
    }

    public bool HasFec
    {
      get;
      set;
    }
    public bool Fec
    {
      get;
      set;
    }

    public bool HasPower
    {
      get;
      set;
    }
    public double Power
    {
      get;
      set;
    }

    /// <summary>
    /// A new instance marks every setting absent. Power is NaN rather than 0, so an unset power
    /// cannot pass for zero watts or decibels.
    /// </summary>
    public GNSSRadio()
    {
      this.Protocol = "";
      this.Speed = 0;
      this.Sensitivity = "";
      this.Scrambler = false;
      this.Fec = false;
      this.Power = double.NaN;

      this.HasSpeed = false;
      this.HasSensitivity = false;
      this.HasScrambler = false;
      this.HasFec = false;
      this.HasPower = false;
    }

    /// <summary>
    /// Assigns every value but sets none of the Has flags, so each one stays false unless it is set
    /// separately.
    /// </summary>
    public GNSSRadio(string protocol, int speed, string sensitivity, bool scrambler, bool fec, double power)
    {
      this.Protocol = protocol;
      this.Speed = speed;
      this.Sensitivity = sensitivity;
      this.Scrambler = scrambler;
      this.Fec = fec;
      this.Power = power;
    }
  }
}
