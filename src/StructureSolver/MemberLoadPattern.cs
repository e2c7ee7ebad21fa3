namespace StructureSolver
{
    /// <summary>
    /// This class represents a load distributed along the whole beam, in the beam local reference system.
    /// A uniformNormalLoading value is positive towards the local -y axis, a uniformParallelLoading value towards the local +x axis.
    /// </summary>
    public class MemberLoadPattern
    {
        private TypeLoadPattern type;
        private double q;

        /// <summary>
        /// Only the component named by loadType ever acts; q is a load per unit length, with the
        /// sign convention given in the class summary.
        /// </summary>
        public MemberLoadPattern(TypeLoadPattern loadType, double value)
        {
            this.type = loadType;
            this.q = value;
        }
        /// <summary>
        /// Gets the local fixed end forces [N1, V1, M1, N2, V2, M2] of a beam embedded at both ends, as a matrix 6x1.
        /// </summary>
        public Matrice localFixedEndForces(double length)
        {
            Matrice forces = new Matrice(6, 1);
            switch (this.type)
            {
                case TypeLoadPattern.uniformNormalLoading:
                    // A uniform load gives equal end shears qL/2 and end moments ±qL²/12; for q =
                    // 10 and L = 6 that is V1 = V2 = 30, M1 = 30, M2 = -30.
                    forces.setElement(q * length / 2, 1, 0);
                    forces.setElement(q * length * length / 12, 2, 0);
                    forces.setElement(q * length / 2, 4, 0);
                    forces.setElement(-q * length * length / 12, 5, 0);
                    break;
                case TypeLoadPattern.uniformParallelLoading:
                    // Each end takes half the axial resultant; for q = 10 and L = 6 that is N1 =
                    // N2 = -30.
                    forces.setElement(-q * length / 2, 0, 0);
                    forces.setElement(-q * length / 2, 3, 0);
                    break;
            }
            return forces;
        }
        /// <summary>
        /// Resultant towards the local -y axis of the load between the first node and x.
        /// </summary>
        public double getShear(double x)
        {
            return normal() * x;
        }
        /// <summary>
        /// Moment about the section at x of the load between the first node and x.
        /// </summary>
        public double getMoment(double x)
        {
            // The resultant q·x acts x/2 from the section; for q = 10 and x = 2 that is 20.
            return normal() * x * x / 2;
        }
        /// <summary>
        /// Resultant towards the local +x axis of the load between the first node and x.
        /// </summary>
        public double getAxialForce(double x)
        {
            return parallel() * x;
        }
        /// <summary>
        /// Integral of getMoment between the first node and x.
        /// </summary>
        public double getFi(double x)
        {
            return normal() * x * x * x / 6;
        }
        /// <summary>
        /// Integral of getFi between the first node and x.
        /// </summary>
        public double getV(double x)
        {
            return normal() * x * x * x * x / 24;
        }
        /// <summary>
        /// Integral of getAxialForce between the first node and x.
        /// </summary>
        public double getU(double x)
        {
            return parallel() * x * x / 2;
        }

        private double normal()
        {
            // This returns 0 for the other load type, so the shear, moment and deflection
            // integrals vanish for a parallel load.
            return this.type == TypeLoadPattern.uniformNormalLoading ? q : 0;
        }

        private double parallel()
        {
            return this.type == TypeLoadPattern.uniformParallelLoading ? q : 0;
        }
    }
}
