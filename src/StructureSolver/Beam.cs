using System.Collections.Generic;
using MathNet.Numerics.LinearAlgebra.Double;
using System;
namespace StructureSolver
{
    /// <summary>
    /// This class rapresents a beam element.
    /// It is defined by an ordinated sequence of numbers wich represents the duplets of nodes and the reference to the materialo objcet and a sections object.
    /// </summary>
    public class Beam
    {
        #region Public Fields
        /// <summary>
        ///     This field is a logic value tells wether the start section is defined as hinge for the rotation around z-axis.If it is true the section is hinge else the section is embedded.
        /// </summary>
        public bool startHinge;
        /// <summary>
        ///     This field is a logic value tells wether the end section is defined as hinge for the rotation around z-axis.If it is true the section is hinge else the section is embedded.
        /// </summary>
        public bool endhinge;
        #endregion Public Fields
        #region Private Fields
        /// <summary>
        /// This Field is a reference to the first node object in the "member".
        /// </summary>
        private Node startNode;
        /// <summary>
        /// This Field is a reference to the second node object in the "member".
        /// </summary>
        private Node endNode;
        /// <summary>
        /// This field is a reference to the material of the beam.
        /// </summary>
        private Material mat;
        /// <summary>
        /// This field is a reference to the section properties of the beam.
        /// </summary>
        private SectionProperties sec;
        /// <summary>
        /// This field stores the lenght of the beam.
        /// </summary>
        private double l;
        /// <summary>
        /// This field stores the orientation of  2D beam element, expressed as angle from the positive direction to the beam element itself and is meassured positive anticlock wase.
        /// </summary>
        private double angle;
        /// <summary>
        /// This field is a reference to a matrix object representing the local element stiffness matrix.
        /// </summary>
        private Matrice lclStfMatrx;
        /// <summary>
        /// This field is a reference to a matrix object representing the global element stiffness matrix.
        /// </summary>
        private Matrice glbStfMatrx;
        /// <summary>
        /// This field is a reference to a matrix object representing the rotation of the object.
        /// </summary>
        private Matrice tMtrx;
        /// <summary>
        /// This field is a reference to a matrix object representing the transposed rotation of the object.
        /// </summary>
        private Matrice tTransp;
        /// <summary>
        /// This field is a reference to a matrix object representing the global element displacement vector .
        /// It is a matrix 6x1.
        /// </summary>
        private Matrice glbDisplMatrix;
        /// <summary>
        /// This field is a reference to a matrix object representing the local element displacement vector .
        /// It is a matrix 6x1.
        /// </summary>
        private Matrice localDispMatrix;
        /// <summary>
        /// This field is a reference to a matrix object representing the local fixed end forces.
        /// It is a matrix 6x1.
        /// </summary>
        private Matrice lclFxEndForces;
        /// <summary>
        /// This field is a reference to a matrix object representing the global fixed end forces.
        /// It is a matrix 6x1.
        /// </summary>
        private Matrice glbFxEndForces;
        /// <summary>
        /// This field is a reference to a matrix object representing the local end forces.
        /// It is a matrix 6x1.
        /// </summary>
        private Matrice localEndForces;
        /// <summary>
        /// This field is a reference to a matrix object representing the global end forces.
        /// It is a matrix 6x1.
        /// </summary>
        private Matrice globalEndForces;
        /// <summary>
        /// Held by reference: later changes to the caller's list show up in the x-dependent
        /// methods, but the fixed-end totals keep the list as it was at the last setFxEndForces.
        /// </summary>
        List<MemberLoadPattern> loadPatterns;
        /// <summary>
        /// This logic value tells wether the beam has finished the building process or not.
        /// </summary>
        bool isReady;
        #endregion Private Fields
       #region Public Methods
        /// <summary>
        /// Local end vectors are ordered [u1, v1, fi1, u2, v2, fi2], so index 1 is the start shear
        /// and 2 the start moment. These methods integrate from the start node with those values
        /// plus each load's own term, dividing by EIz at the end.
        /// </summary>
        public double getRotationAt(double x)
        {
            double EIz = this.mat.E * this.sec.Jz;
            double sum = 0;
            // At x = 0 the end-force terms vanish, leaving fi1 less the load terms at 0.
            sum += this.localDispMatrix.getElementByIndex(2, 0)*EIz - this.localEndForces.getElementByIndex(2, 0) * x +this.localEndForces.getElementByIndex(1,0)*x*x/2;
            foreach (MemberLoadPattern lp in this.loadPatterns)
            {
                sum-=lp.getFi(x);
            }
            return sum/EIz;
        }
        public double getNormalDisplacementAt(double x)
        {
            double EIz = this.mat.E * this.sec.Jz;
            double sum = 0;
            // The sign is opposite to local v: at x = 0 this gives -v1 plus the load terms.
            sum += -this.localDispMatrix.getElementByIndex(1,0)*EIz + this.localEndForces.getElementByIndex(2, 0) * x * x / 2 - this.localEndForces.getElementByIndex(1, 0) * x * x * x / 6 - this.localDispMatrix.getElementByIndex(2, 0) * x * EIz;
            foreach (MemberLoadPattern lp in this.loadPatterns)
            {
                sum += lp.getV(x);
            }
            return sum/EIz;
        }
        public double getParallelDisplacementAt(double x)
        {
            double EA = this.mat.E * this.sec.Area;
            double sum = 0;
            sum += this.localDispMatrix.getElementByIndex(0, 0) *EA - this.localEndForces.getElementByIndex(0, 0) * x;
            foreach (MemberLoadPattern lp in this.loadPatterns)
            {
                sum -= lp.getU(x);
            }
            return sum/EA;
        }
        /// <summary>
        /// This methods gives the x (global) displacement of the bem at a distance x from the first node of the beam.
        /// </summary>
        /// <param name="x">It is the distance of the point in use from tthe first node of the beam.</param>
        /// <returns></returns>
        public double getGlobalXDisplacementAt(double x)
        {
            double parallelDispl = getParallelDisplacementAt(x);
            double normalDispl = getNormalDisplacementAt(x);
            // Local to global uses the transpose of tMtrx, X = u cos - v sin; since the normal
            // displacement is -v, sin enters here with a plus.
            return parallelDispl*Math.Cos(this.angle)+normalDispl*Math.Sin(this.angle);
        }
        /// <summary>
        /// This methods gives the y (global) displacement of the bem at a distance x from the first node of the beam.
        /// </summary>
        /// <param name="x">It is the distance of the point in use from tthe first node of the beam.</param>
        /// <returns></returns>
        public double getGlobalYDisplacementAt(double x)
        {
            double parallelDispl = getParallelDisplacementAt(x);
            double normalDispl = getNormalDisplacementAt(x);
            // Likewise Y = u sin + v cos becomes u sin minus the normal displacement times cos.
            return parallelDispl * Math.Sin(this.angle) - normalDispl * Math.Cos(this.angle); ;
        }
        public double getMoment(double x)
        {
            double sum = 0;
            foreach (MemberLoadPattern lp in this.loadPatterns)
            {
                sum += lp.getMoment(x);
            }
            // Moment taken from the start end: M1 - V1 x, plus each load's contribution.
            sum += -this.localEndForces.getElementByIndex(1, 0) * x + this.localEndForces.getElementByIndex(2, 0);
             return sum;
          }
        public double getShear(double x)
        {
            double sum = 0;
            foreach (MemberLoadPattern lp in this.loadPatterns)
            {
                sum -= lp.getShear(x);
            }
            sum += this.localEndForces.getElementByIndex(1,0);
            return sum;
        }
        public double getAxialForce(double x)
        {
            double sum = 0;
            foreach (MemberLoadPattern lp in this.loadPatterns)
            {
                sum -= lp.getAxialForce(x);
            }
            sum -= this.localEndForces.getElementByIndex(0, 0);
            return sum;
        }
        /// <summary>
        /// This method is used to compute the beam local displacements in base of the given structure displacements matrix.
        /// </summary>
        /// <param name="structDisplMatrix">
        /// This is the displacenet of all the structure in the global frame.
        /// </param>
        public void setDisplacements(Matrice structDisplMatrix)
        {
            // Rebuilt on each call, so nothing from an earlier solution carries over.
            this.glbDisplMatrix = new Matrice(6, 1);
            int iStartNode = this.startNode.GetID;
            int iEndNode = this.endNode.GetID;
            // Node IDs are 1-based and each node owns three consecutive rows: node 4 reads rows 9,
            // 10 and 11.
            this.glbDisplMatrix.addElement(structDisplMatrix.getElementByIndex(((iStartNode - 1) * 3), 0), 0, 0);
            this.glbDisplMatrix.addElement(structDisplMatrix.getElementByIndex(((iStartNode - 1) * 3) + 1, 0), 1, 0);
            this.glbDisplMatrix.addElement(structDisplMatrix.getElementByIndex(((iStartNode - 1) * 3) + 2, 0), 2, 0);
            this.glbDisplMatrix.addElement(structDisplMatrix.getElementByIndex(((iEndNode - 1) * 3), 0), 3, 0);
            this.glbDisplMatrix.addElement(structDisplMatrix.getElementByIndex(((iEndNode - 1) * 3) + 1, 0), 4, 0);
            this.glbDisplMatrix.addElement(structDisplMatrix.getElementByIndex(((iEndNode - 1) * 3) + 2, 0), 5, 0);


            this.localDispMatrix = this.tMtrx * this.glbDisplMatrix;
            // Done before the hinge rotation is replaced: the hinged stiffness has a zero column
            // for that rotation, so the end forces do not depend on it.
            this.setEndForces();
            if(this.startHinge&&!this.endhinge)
            {
                double v1 =this.localDispMatrix.matrice[1,0];
                double v2 = this.localDispMatrix.matrice[4, 0];
                double fi2 = this.localDispMatrix.matrice[5, 0];
                double sum = 0;
                foreach (MemberLoadPattern lp in this.loadPatterns)
                {
                    sum += lp.localFixedEndForces(this.l).matrice[2, 0];
                }
                // Rotation at the hinge from zero start moment of the fully fixed element,
                // EI/L³(6L v1 + 4L²fi1 - 6L v2 + 2L²fi2) + fixed-end moment = 0. With L = 2, v1 =
                // 0, v2 = 0.01, fi2 = 0 and no loads, fi1 = 0.0075.
                double fi1 = ((3 / (2 * this.l)) * (-v1 + v2)) - (0.5 * fi2) - ((this.l / (4 * this.mat.E * this.sec.Jz)) * sum);
                this.localDispMatrix.setElement(fi1, 2, 0);

                // Rows 2 and 5 of tMtrx are unit rows, so the new rotation reaches glbDisplMatrix
                // unchanged.
                MatriceQuadrata invTMtrx = new MatriceQuadrata(this.tMtrx);
                this.glbDisplMatrix = invTMtrx.matriceInversaFast() * this.localDispMatrix;
            }
            else if (!this.startHinge && this.endhinge)
                {
                    double v1 = this.localDispMatrix.matrice[1, 0];
                    double v2 = this.localDispMatrix.matrice[4, 0];
                    double fi1 = this.localDispMatrix.matrice[2, 0];
                    
                    double sum = 0;
                    foreach (MemberLoadPattern lp in this.loadPatterns)
                    {
                        sum += lp.localFixedEndForces(this.l).matrice[5,0];
                    }
                    // Mirror of the start-hinge case, with the end moment set to zero.
                    double fi2 = ((3 / (2 * this.l)) * (-v1 + v2)) - (0.5 * fi1) - ((this.l / (4 * this.mat.E * this.sec.Jz)) * sum);
                    this.localDispMatrix.setElement(fi2, 5, 0);

                    MatriceQuadrata invTMtrx = new MatriceQuadrata(this.tMtrx);
                    this.glbDisplMatrix = invTMtrx.matriceInversaFast() * this.localDispMatrix;
                }
                else if(this.startHinge && this.endhinge)
                {
                    double v1 = this.localDispMatrix.matrice[1, 0];
                    double v2 = this.localDispMatrix.matrice[4, 0];
                    double sum1 = 0;
                    double sum2 = 0;
                    foreach (MemberLoadPattern lp in this.loadPatterns)
                    {
                        sum2 += lp.localFixedEndForces(this.l).matrice[5, 0];
                        sum1 += lp.localFixedEndForces(this.l).matrice[2, 0];
                    }
                    // Zero moment at both ends: 4fi1 + 2fi2 and 2fi1 + 4fi2 each equal 6(v2 -
                    // v1)/L less L/EI times that end's fixed-end moment. With no loads both
                    // rotations equal the chord slope (v2 - v1)/L.
                    double fi1 = 1/this.l * (-v1 + v2) - (this.l / (6 * this.mat.E * this.sec.Jz)) * (2*sum1-sum2);
                    double fi2 = 1 / this.l * (-v1 + v2) - (this.l / (6 * this.mat.E * this.sec.Jz)) * (2 *sum2 - sum1);
                    this.localDispMatrix.setElement(fi1, 2, 0);
                    this.localDispMatrix.setElement(fi2, 5, 0);

                    MatriceQuadrata invTMtrx = new MatriceQuadrata(this.tMtrx);
                    this.glbDisplMatrix = invTMtrx.matriceInversaFast() * this.localDispMatrix;
                }
        }
        public void setEndForces()
        {
            // End forces = k d + fixed-end forces in local axes, then rotated back with the
            // transpose.
            this.localEndForces = this.lclStfMatrx * this.localDispMatrix + this.lclFxEndForces; 
            this.globalEndForces = this.tTransp * this.localEndForces;
        }
        /// <summary>
        /// This method is used to compute the total fixed end forces of the beam.It uses the fucntion localFixedEndForces included in the loadPattern class to get the specific fixed end forces for each member load pattern present on the beam .
        /// </summary>
        public void setFxEndForces()
        {
            // Adds into lclFxEndForces, so it must start from a zero vector; the constructor and
            // updateInternalMatrixes reset it first, and a second call without that reset counts
            // every load twice.
            foreach (MemberLoadPattern mlp in this.loadPatterns)
            {
                if (!this.startHinge & !this.endhinge)
                {
                    this.lclFxEndForces+=mlp.localFixedEndForces(this.l);
                }else if (this.startHinge & !this.endhinge)
                {
                    // Releasing the start moment M1 carries half of it to the far end and adds
                    // ±3M1/(2L) to the shears. If the fixed moments are +qL²/12 and -qL²/12, the
                    // far end ends up with -qL²/8.
                    Matrice force= mlp.localFixedEndForces(this.l);
                    this.lclFxEndForces.matrice[0, 0] += force.getElementByIndex(0,0);
                    this.lclFxEndForces.matrice[1, 0] += force.getElementByIndex(1,0)-(3/(2*this.l))*force.getElementByIndex(2,0);
                    this.lclFxEndForces.matrice[2, 0] += 0 ;
                    this.lclFxEndForces.matrice[3, 0] += force.getElementByIndex(3, 0);
                    this.lclFxEndForces.matrice[4, 0] += force.getElementByIndex(4,0) + (3/(2*this.l))*force.getElementByIndex(2,0);
                    this.lclFxEndForces.matrice[5, 0] += force.getElementByIndex(5,0)-0.5*force.getElementByIndex(2,0);
        }else if (!this.startHinge & this.endhinge)
                {
                    Matrice force = mlp.localFixedEndForces(this.l);
                    this.lclFxEndForces.matrice[0, 0] += force.getElementByIndex(0, 0);
                    this.lclFxEndForces.matrice[1, 0] += force.getElementByIndex(1,0) - (3 / (2 * this.l)) * force.getElementByIndex(5,0);
                    this.lclFxEndForces.matrice[2, 0] += force.getElementByIndex(2, 0) - 0.5 * force.getElementByIndex(5, 0);
                    this.lclFxEndForces.matrice[3, 0] += force.getElementByIndex(3, 0);
                    this.lclFxEndForces.matrice[4, 0] += force.getElementByIndex(4,0)+(3/(2*this.l))*force.getElementByIndex(5,0);
                    this.lclFxEndForces.matrice[5, 0] +=0; 
                }
                else if(this.startHinge & this.endhinge)
                {
                    // Both moments released: the shears change by ±(M1 + M2)/L. For a symmetric
                    // load M1 + M2 = 0 and the shears stay as they were.
                    Matrice force = mlp.localFixedEndForces(this.l);
                    this.lclFxEndForces.matrice[0, 0] += force.getElementByIndex(0,0);
                    this.lclFxEndForces.matrice[1, 0] += force.getElementByIndex(1,0) - (1 / (this.l)) * (force.getElementByIndex(2,0)+force.getElementByIndex(5,0));
                    this.lclFxEndForces.matrice[2, 0] += 0;
                    this.lclFxEndForces.matrice[3, 0] += force.getElementByIndex(3, 0);
                    this.lclFxEndForces.matrice[4, 0] += force.getElementByIndex(4, 0) + (1 / (this.l)) * (force.getElementByIndex(2, 0) + force.getElementByIndex(5, 0));
                    this.lclFxEndForces.matrice[5, 0] +=0;
                }
            }
            this.glbFxEndForces = this.tTransp * this.lclFxEndForces;
        }
        #endregion PublicMethods
        #region Public Properties
        /// <summary>
        ///     Gets the global element stiffness matrix. Matrix as Ke [BeamElement 06,06]. This matrix is used to solve the final system.
        /// </summary>
        /// <returns>
        ///     The global element stiffness matrix [BeamElement 06,06].
        /// </returns>
        public Matrice GetGlobalStiffnessMatrix
        {
            get
            {
                return this.glbStfMatrx;
            }
        }
        /// <summary>
        /// Gets the sum of all the fix end forces due to the beam'sload patterns in respect of the global reference system.
        /// </summary>
        /// <returns>
        ///     The global fixed end forces matrix of the beam, BeamElement [06,01].
        /// </returns>
        public Matrice getGlobalFixedEndForcesMatrix
        {
            get
            {
                return this.glbFxEndForces;
            }
        }
        /// <summary>
        ///     Gets the first node of the beam object.
        /// </summary>
        /// <returns>
        ///     The Node object representig the first node of the element.
        /// </returns>
        public Node firstNode
        {
            get
            {
                return this.startNode;
            }
        }
        /// <summary>
        ///     Gets the lastNode of the beam object.
        /// </summary>
        /// <returns>
        ///     The Node object representig the last node of the element.
        /// </returns>
        public Node lastNode
        {
            get
            {
                return this.endNode;
            }
        }
        /// <summary>
        ///     Gets the length of the beam object.
        /// </summary>
        /// <returns>
        ///     The lengt of the beam object.
        /// </returns>
        public double lenght
        {
            get
            {
                return this.l;
            }
        }
        #endregion Public Properties
        #region Private Methods
        /// <summary>
        ///     This methods is used to compute the beam angle of orientation and series of geometrical paramiters usefull to compute further  paramiters.
        ///     It also return the lenght under the valies l for the given icoming two-dimensional beam element.
        /// </summary>
        private void computeGeometricProperties()
        {
            // Nodes must not coincide: l = 0 makes every stiffness term divide by zero. Example:
            // (0,0) to (0,3) gives l = 3 and angle π/2.
            this.l = System.Math.Sqrt(System.Math.Pow(this.startNode.X - this.endNode.X, 2) + Math.Pow(this.startNode.Y - this.endNode.Y, 2));
            // Atan2 gives the angle in (-π, π], counterclockwise from the global x-axis, in every
            // quadrant.
            this.angle = System.Math.Atan2(this.endNode.Y - this.startNode.Y, this.endNode.X - this.startNode.X);
        }
        /// <summary>
        /// This method is used in order to refresh all the matrixes included in the beam class after a modification to any properties of the beam class.
        /// </summary>
        public void updateInternalMatrixes()
        {
            // The global stiffness needs both the rotation and the local matrices, so this order
            // is fixed. l and angle are not recomputed here. The fixed-end vector is reset before
            // it is summed again.
            this.setRotationMatrices();
            this.setLocalStiffnessMatrix();
            this.setGlobalStiffnessMatrix();
            this.lclFxEndForces = new Matrice(6, 1);
            this.setFxEndForces();
            this.isReady = true;
        }
        /// <summary>
        ///     This method is used to properly insatieate all the field of a Beam object.         
        /// </summary>
        /// <param name="m">
        ///     Matrial object as reference to the material used to build the bem element.
        /// </param>
        /// <param name="s">
        ///     SectionProperties object as reference to the sectionProperties of the beam element.
        /// </param>
        /// <param name="firstNode">
        ///     Node object defining the first node of the beam element. 
        /// </param>
        /// <param name="lastNode">
        ///     Node object defining the second node of the beam element.
        /// </param>
        public Beam(Material m, SectionProperties s, Node firstNode, Node lastNode, List<MemberLoadPattern> loadList)
        {
            // Both hinge flags are false at this point, so a new beam always gets the fixed-fixed
            // stiffness; setting startHinge or endhinge takes effect only after
            // updateInternalMatrixes.
            this.startNode = firstNode;
            this.endNode = lastNode;
            this.mat = m;
            this.sec = s;

            this.computeGeometricProperties();
            this.setRotationMatrices();
            this.setLocalStiffnessMatrix();
            this.setGlobalStiffnessMatrix();
            // Must be assigned before setFxEndForces, which iterates it.
            this.loadPatterns = loadList;
            this.lclFxEndForces = new Matrice(6, 1);
            this.setFxEndForces();
            this.isReady = true;
        }
        /// <summary>
        ///     This method is used to insatieate and fill the cell of the rotation matrix of a Beam object. 
        /// </summary>
        private void setRotationMatrices()
        {
            // Rows 0-1 and 3-4 turn each node's global x, y into axial and transverse local parts.
            // At 90 degrees a global X displacement of 1 gives u = 0 and v = -1.
            double[,] matrix = new double[6, 6];
            matrix[0, 0] = Math.Cos(this.angle);
            matrix[0, 1] = Math.Sin(this.angle);
            matrix[0, 2] = matrix[0, 3] = matrix[0, 4] = matrix[0,5]= 0.00;
            matrix[1, 0] = -Math.Sin(this.angle);
            matrix[1, 1] = Math.Cos(this.angle);
            matrix[1, 2] = matrix[1, 3] = matrix[1, 4] =matrix[1,5]= 0.00;
            matrix[2, 0] = matrix[2, 1] = matrix[2, 3] = matrix[2, 4] = matrix[2, 5] = 0.00;
            // Rotations about z are the same in both frames.
            matrix[2, 2] = 1;
            matrix[3, 0] = matrix[3, 1] = matrix[3, 2] = matrix[3, 5]= 0.00;
            matrix[3, 3] = Math.Cos(this.angle);
            matrix[3, 4] = Math.Sin(this.angle);
            matrix[4, 0] = matrix[4, 1] = matrix[4, 2] = matrix[4, 5]=0.00;
            matrix[4, 3] = -Math.Sin(this.angle);
            matrix[4, 4] = Math.Cos(this.angle);
            matrix[5, 0] = matrix[5, 1] = matrix[5, 2] = matrix[5, 3] = matrix[5, 4] = 0.00;
            matrix[5, 5] = 1;
            this.tMtrx = new Matrice(6, 6, matrix);
            // T is orthogonal, so its transpose takes local vectors back to global.
            this.tTransp = this.tMtrx.trasposta();
        }
        /// <summary>
        ///     This method is used to insatieate and fill the cell of the local stiffness matrix of a Beam object. 
        /// </summary>
        private void setLocalStiffnessMatrix()
        {
            // Entries not assigned stay zero from the new array; each case is symmetric.
            if(!this.startHinge&&!this.endhinge){
                double multiplyFactor = (this.mat.E * this.sec.Jz) / (this.l * this.l * this.l);
                double[,] lclStfMtrx = new double[6, 6];
                // EI/L³ times A·L²/Jz reduces to the axial stiffness EA/L.
                lclStfMtrx[0, 0] = multiplyFactor * (this.sec.Area * this.l * this.l / this.sec.Jz);
                lclStfMtrx[0, 1] = lclStfMtrx[0, 2] = 0.00;
                lclStfMtrx[3, 0] = lclStfMtrx[0, 3] = -multiplyFactor * (this.sec.Area * this.l * this.l / this.sec.Jz);
                lclStfMtrx[0, 4] = lclStfMtrx[0, 5] = 0.00;
                lclStfMtrx[1, 1] = multiplyFactor * 12;
                lclStfMtrx[1, 2] = lclStfMtrx[2, 1] = multiplyFactor * 6 * this.l;
                lclStfMtrx[3, 1] = 0.00;
                lclStfMtrx[1, 4] = lclStfMtrx[4, 1] = multiplyFactor * -12;
                lclStfMtrx[1, 5] = lclStfMtrx[5, 1] = multiplyFactor * 6 * this.l;
                lclStfMtrx[2, 2] = multiplyFactor * 4 * this.l * this.l;
                lclStfMtrx[3, 2] = 0.00;
                lclStfMtrx[2, 4] = lclStfMtrx[4, 2] = multiplyFactor * -6 * this.l;
                lclStfMtrx[2, 5] = lclStfMtrx[5, 2] = multiplyFactor * 2 * this.l * this.l;
                lclStfMtrx[3, 3] = multiplyFactor * this.sec.Area * this.l * this.l / this.sec.Jz;
                lclStfMtrx[4, 3] = lclStfMtrx[5, 3] = 0.00;
                lclStfMtrx[4, 4] = multiplyFactor * 12;
                lclStfMtrx[4, 5] = lclStfMtrx[5, 4] = multiplyFactor * -6 * this.l;
                lclStfMtrx[5, 5] = multiplyFactor * 4 * this.l * this.l;
                this.lclStfMatrx = new Matrice(6,6,lclStfMtrx);
            } else if (this.startHinge && !this.endhinge)
            {
                // Start hinge: the bending terms become 3EI/L³, and row and column 2 are zero, so
                // the start rotation takes no moment.
                double multiplyFactor = (this.mat.E * this.sec.Jz) / (this.l * this.l * this.l);
                double[,] lclStfMtrx = new double[6, 6];
                lclStfMtrx[0, 0] = multiplyFactor * (this.sec.Area * this.l * this.l / this.sec.Jz);
                lclStfMtrx[0, 1] = lclStfMtrx[0, 2] = 0.00;
                lclStfMtrx[3, 0] = lclStfMtrx[0, 3] = -multiplyFactor *(this.sec.Area * this.l * this.l / this.sec.Jz);
                lclStfMtrx[0, 4] = lclStfMtrx[0, 5] = 0.00;
                lclStfMtrx[1, 1] = multiplyFactor * 3;
                lclStfMtrx[2, 1] = 0.00;
                lclStfMtrx[3, 1] = 0.00;
                lclStfMtrx[1, 4] = lclStfMtrx[4, 1] = multiplyFactor * -3;
                lclStfMtrx[1, 5] = lclStfMtrx[5, 1] = multiplyFactor * 3 * this.l;
                lclStfMtrx[2, 2] = 0.00;
                lclStfMtrx[3, 2] = 0.00;
                lclStfMtrx[4, 2] = 0.00;
                lclStfMtrx[5, 2] = 0.00;
                lclStfMtrx[3, 3] = multiplyFactor * this.sec.Area * this.l * this.l / this.sec.Jz;
                lclStfMtrx[4, 3] = lclStfMtrx[5, 3] = 0.00;
                lclStfMtrx[4, 4] = multiplyFactor * 3;
                lclStfMtrx[4, 5] = lclStfMtrx[5, 4] = multiplyFactor * -3 * this.l;
                lclStfMtrx[5, 5] = multiplyFactor * 3 * this.l * this.l;
                this.lclStfMatrx = new Matrice(6, 6, lclStfMtrx);
            }else  if (!this.startHinge && this.endhinge)
            {
                // End hinge: the same, with row and column 5 zero.
                double multiplyFactor = (this.mat.E * this.sec.Jz) / (this.l * this.l * this.l);
                double[,] lclStfMtrx = new double[6, 6];
                lclStfMtrx[0, 0] = multiplyFactor * (this.sec.Area * this.l * this.l / this.sec.Jz);
                lclStfMtrx[0, 1] = lclStfMtrx[0, 2] = 0.00;
                lclStfMtrx[3, 0] = lclStfMtrx[0, 3] = -multiplyFactor *(this.sec.Area * this.l * this.l / this.sec.Jz);
                lclStfMtrx[0, 4] = lclStfMtrx[0, 5] = 0.00;
                lclStfMtrx[1, 1] = multiplyFactor * 3;
                lclStfMtrx[1, 2] = lclStfMtrx[2, 1] = multiplyFactor * 3 * this.l;
                lclStfMtrx[3, 1] = 0.00;
                lclStfMtrx[1, 4] = lclStfMtrx[4, 1] = multiplyFactor * -3;
                lclStfMtrx[5, 1] = 0.00;
                lclStfMtrx[2, 2] = multiplyFactor * 3 * this.l * this.l;
                lclStfMtrx[3, 2] = 0.00;
                lclStfMtrx[2, 4] = lclStfMtrx[4, 2] = multiplyFactor * -3 * this.l;
                lclStfMtrx[5, 2] = 0.00;
                lclStfMtrx[3, 3] = multiplyFactor * this.sec.Area * this.l * this.l / this.sec.Jz;
                lclStfMtrx[4, 3] = lclStfMtrx[5, 3] = 0.00;
                lclStfMtrx[4, 4] = multiplyFactor * 3;
                lclStfMtrx[5, 4] = 0.00;
                lclStfMtrx[5, 5] = 0;
                this.lclStfMatrx = new Matrice(6, 6, lclStfMtrx);
            }else if (this.startHinge && this.endhinge)
            {
                // Both ends hinged: only the axial EA/L terms remain, so the stiffness carries no
                // transverse load.
                double multiplyFactor = (this.mat.E *this.sec.Area) / this.l;
                double[,] lclStfMtrx = new double[6, 6];
                lclStfMtrx[0, 0] = multiplyFactor * 1;
                lclStfMtrx[0, 1] = lclStfMtrx[0, 2] = 0.00;
                lclStfMtrx[3, 0] = lclStfMtrx[0, 3] = -multiplyFactor * 1;
                lclStfMtrx[0, 4] = lclStfMtrx[0, 5] = 0.00;
                lclStfMtrx[1, 1] = 0.00;
                lclStfMtrx[2, 1] = 0.00;
                lclStfMtrx[3, 1] = 0.00;
                lclStfMtrx[4, 1] = 0.00;
                lclStfMtrx[5, 1] = 0.00;
                lclStfMtrx[2, 2] = 0.00;
                lclStfMtrx[3, 2] = 0.00;
                lclStfMtrx[4, 2] = 0.00;
                lclStfMtrx[5, 2] = 0.00;
                lclStfMtrx[3, 3] = multiplyFactor * 1;
                lclStfMtrx[4, 3] = lclStfMtrx[5, 3] = 0.00;
                lclStfMtrx[4, 4] = 0.00;
                lclStfMtrx[5, 4] = 0.00;
                lclStfMtrx[5, 5] = 0.00;
                this.lclStfMatrx = new Matrice(6,6,lclStfMtrx);
            }
        }
        /// <summary>
        ///     This method is used to insatieate and fill the cell of the global stiffness matrix of a Beam object. 
        /// </summary>
        private void setGlobalStiffnessMatrix()
        {
            // K = Tᵀ k T; the product order matters.
            this.glbStfMatrx = this.tTransp * this.lclStfMatrx * this.tMtrx;
        }
        #endregion Private Methods
    }
}
