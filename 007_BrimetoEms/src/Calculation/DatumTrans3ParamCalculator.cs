/*
 * Shifts 3D points by a fixed offset and estimates that offset from matched point pairs.
 * CalculateTrans3Param averages the per-axis differences between target and source points and
 * stores them in a 3×1 column. TransCoord then adds that column to a point through the matrix
 * library. Until a fit succeeds or Set3Param is called, TransCoord returns the input point
 * unchanged.
 */
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Mathematic;

namespace Brimeto.Ems.Calculation
{
    using Coord = Point3D;
    [Code(Developers.Joshua)]
    class DatumTrans3ParamCalculator
    {
        public DatumTrans3ParamCalculator()
        {
            Set3Param(0, 0, 0);
        }
        public void Set3Param(double dx, double dy, double dz)
        {
            DX = dx;
            DY = dy;
            DZ = dz;
        }
        public double DX { get { return values[0, 0]; } private set { values[0, 0] = value; } }
        public double DY { get { return values[1, 0]; } private set { values[1, 0] = value; } }
        public double DZ { get { return values[2, 0]; } private set { values[2, 0] = value; } }

        /// <summary>
        /// Column vector with rows DX, DY, DZ that backs the three properties; its shape lets
        /// TransCoord add it directly to a point column.
        /// </summary>
        double[,] values = new double[3, 1] { {0},
                                             {0},
                                             {0},};

        public Coord TransCoord(Coord p0)
        {
            var coordi = new double[,] {{p0.X},
                                       {p0.Y},
                                       {p0.Z}};

            var trans = MathTool.CreateMatrix(coordi);
            var session = MathTool.CreateMatrix(values).Add(trans);
            return new Coord(session.Get(0, 0), session.Get(1, 0), session.Get(2, 0));
        }

        public bool CalculateTrans3Param(Coord[] p0, Coord[] pt)
        {
            // Resetting first means a rejected input leaves a zero shift rather than the previous
            // fit.
            this.Set3Param(0, 0, 0);
            if (p0 == null || pt == null)
            {
                return false;
            }
            if (p0.Length == 0 || p0.Length != pt.Length)
            {
                return false;
            }
            double dx_Sum = 0, dy_Sum = 0, dz_Sum = 0;
            for (int i = 0; i < p0.Length; i++)
            {
                dx_Sum += (pt[i].X - p0[i].X);
                dy_Sum += (pt[i].Y - p0[i].Y);
                dz_Sum += (pt[i].Z - p0[i].Z);
            }
            // Mean shift per axis: for example, X differences of 1.0 and 3.0 give DX = 2.0.
            this.DX = dx_Sum / p0.Length;
            this.DY = dy_Sum / p0.Length;
            this.DZ = dz_Sum / p0.Length;
            return true;
        }


    }
}
