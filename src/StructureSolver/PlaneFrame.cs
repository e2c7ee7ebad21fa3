/*
 * Solves a plane frame by the direct stiffness method, with three degrees of freedom per node (x,
 * y, rotation) stored at rows (ID-1)*3, +1 and +2. The constructor does all the work in a fixed
 * order: it adds rotation restraints where needed, refreshes each beam's matrices, assembles the
 * global stiffness matrix and fixed-end force vector, solves for nodal displacements, and pushes
 * them back into every beam. After that, the public getters only pass a beam index and position
 * through to the beam's own result methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace StructureSolver
{
    public class PlaneFrame
    {

        /// <summary>
        /// Beams are looked up by their position in this list, so the indices passed to the getters
        /// follow its order.
        /// </summary>
        public List<Beam> beams;
        private List<Node> nodes;
        /// <summary>
        /// Column vector of 3·nodes.Count rows, in the same degree-of-freedom order as the
        /// stiffness matrix.
        /// </summary>
        private Matrice nodalLoads;
        private Matrice nodalDisp;
        private Matrice fixedEndForces;
        private MatriceQuadrata stiffnessMatrix;
        private MatriceQuadrata inverseStfMtrx;
        private int size;

        public PlaneFrame(List<Node> nodeList, List<Beam> beamList, Matrice jointLoads)
        {
            beams = beamList;
            nodes = nodeList;

            /* qui mi setto i vincoli fittizi ai nodi aventi cerniere su tutte le travi*/
            foreach (Node node in nodes)
            {
                // Starts true, so a node with no attached beam also ends up with its rotation
                // restrained.
                bool allArticulatedBeams = true;
                List<Beam> attachedBeams = new List<Beam>();
                /* trovo tutte le travi attaccate al nodo*/
                foreach (Beam b in beams)
                {
                    if (b.firstNode == node)
                    {
                        if (b.startHinge == false)
                            allArticulatedBeams = false;
                        attachedBeams.Add(b);
                    }

                    if (b.lastNode == node)
                    {
                        if (b.endhinge == false)
                            allArticulatedBeams = false;
                        attachedBeams.Add(b);
                    }
                }
                // Only the rotation restraint is forced on; the node's existing x and y restraints
                // are passed back unchanged.
                if (allArticulatedBeams == true)
                    node.setCostraints(node.xBlocked(), node.yBlocked(), true);

            }

            foreach (Beam b in beams)
            {
                // Must run before assembly, because setStiffnessMatrix and setFixedEndForces read
                // the beams' global matrices.
                b.updateInternalMatrixes();
            }
            nodalLoads = jointLoads;


            // Sized from the node count, so node IDs must run from 1 to nodes.Count or the
            // (ID-1)*3 indices fall outside the matrix.
            stiffnessMatrix = new MatriceQuadrata(nodes.Count * 3);
            fixedEndForces = new Matrice(nodes.Count * 3, 1);
            // Assembly must come before solving; getNodalDisplacements edits and inverts the
            // assembled matrix in place.
            setStiffnessMatrix();
            setFixedEndForces();
            getNodalDisplacements();
            uploadNodalDisplacements();

        }

        public double[] getBeamDeflection(int beamIndex, double x)
        {
            // Only x and y are filled, so index 2 keeps its default value of 0.
            double[] d = new double[3];
            d[0] = beams.ElementAt(beamIndex).getGlobalXDisplacementAt(x);
            d[1] = beams.ElementAt(beamIndex).getGlobalYDisplacementAt(x);
            return d;
        }

        public Matrice beamMoments(int index)
        {
            // Gives 101 samples from x = 0 to x = length, both ends included; for a 5 m beam the
            // step is 0.05.
            int nPunti = 100;

            Matrice matMoments = new Matrice(nPunti + 1, 1);
            Double step = beams.ElementAt(index).lenght / nPunti;
            for (int i = 0; i <= nPunti; i++)
            {
                matMoments.addElement(beams.ElementAt(index).getMoment(step * i), i, 0);
            }
            return matMoments;
        }

        public double getBeamMomentAt(int beamIndex, Double x)
        {
            return beams.ElementAt(beamIndex).getMoment(x);
        }

        public double getBeamShearAt(int beamIndex, Double x)
        {
            return beams.ElementAt(beamIndex).getShear(x);
        }

        public double getBeamAxialForceAt(int beamIndex, Double x)
        {
            return beams.ElementAt(beamIndex).getAxialForce(x);
        }

        /// <summary>
        /// Each beam gets the whole global displacement vector and reads its own nodes' entries
        /// from it.
        /// </summary>
        private void uploadNodalDisplacements()
        {
            foreach (Beam b in beams)
            {
                b.setDisplacements(nodalDisp);
            }
        }

        /// <summary>
        /// Clears the fixed-end force entries at every restrained degree of freedom, using the same
        /// (ID-1)*3 offsets as assembly.
        /// </summary>
        private void eraseRestrainedFixendEndForces()
        {
            foreach (Node n in nodes)
            {
                if (n.xBlocked())
                {
                    fixedEndForces.setElement(0, (n.GetID - 1) * 3, 0);
                }
                if (n.yBlocked())
                {
                    fixedEndForces.setElement(0, (n.GetID - 1) * 3 + 1, 0);
                }
                if (n.mBlocked())
                {
                    fixedEndForces.setElement(0, (n.GetID - 1) * 3 + 2, 0);
                }
            }
        }

        /// <summary>
        /// Reworks the row and column of each restrained degree of freedom, so the system can be
        /// inverted with those displacements held out.
        /// </summary>
        private void eraseStiffnessMatrixRestrainedDisplacements()
        {
            foreach (Node n in nodes)
            {
                if (n.xBlocked())
                {
                    stiffnessMatrix.setRowColumnToZeroAndOne((n.GetID - 1) * 3);
                }
                if (n.yBlocked())
                {
                    stiffnessMatrix.setRowColumnToZeroAndOne((n.GetID - 1) * 3 + 1);
                }
                if (n.mBlocked())
                {
                    stiffnessMatrix.setRowColumnToZeroAndOne((n.GetID - 1) * 3 + 2);
                }
            }
        }

        private void getNodalDisplacements()
        {

            // Both erasures must happen before inversion, because the inverse is computed from the
            // already modified matrix.
            eraseStiffnessMatrixRestrainedDisplacements();
            eraseRestrainedFixendEndForces();
            inverseStfMtrx = stiffnessMatrix.matriceInversaFast();
            // Fixed-end forces are moved to the load side, so displacements solve K·d = P − F.
            nodalDisp = inverseStfMtrx * (nodalLoads - fixedEndForces);

        }

        private void setFixedEndForces()
        {

            foreach (Beam b in beams)
            {
                // The first three entries belong to the beam's first node and the last three to
                // its last node.
                Matrice localFixedEndForces = b.getGlobalFixedEndForcesMatrix;
                int fN, lN;
                fN = b.firstNode.GetID;
                lN = b.lastNode.GetID;

                for (int k = 0; k < 6; k++)
                {
                    int nodeID;
                    if (k < 3)
                        nodeID = fN;
                    else
                        nodeID = lN;
                    int localElement = k % 3;
                    // Accumulated, so forces from every beam meeting at a node add up; for a beam
                    // from node 3 to node 1, k = 4 lands in row (1-1)*3+1 = 1.
                    fixedEndForces.addElement(localFixedEndForces.getElementByIndex(k, 0), (nodeID - 1) * 3 + localElement, 0);
                }
            }

        }

        /// <summary>
        /// Scatters each beam's 6×6 global matrix into the four node blocks of the global matrix,
        /// adding overlapping terms where beams share a node.
        /// </summary>
        private void setStiffnessMatrix()
        {

            foreach (Beam b in beams)
            {
                Matrice localStiffnessMatrix = b.GetGlobalStiffnessMatrix;
                int fN, lN;
                fN = b.firstNode.GetID;
                lN = b.lastNode.GetID;

                for (int j = 0; j < 6; j++)
                {
                    int x;
                    if (j < 3)
                        x = fN;
                    else
                        x = lN;
                    for (int k = 0; k < 6; k++)
                    {
                        int y;
                        if (k < 3)
                            y = fN;
                        else
                            y = lN;

                        int localX = j % 3;
                        int localY = k % 3;
                        // For fN = 2 and lN = 3, entry (4,1) goes to row (3-1)*3+1 = 7, column
                        // (2-1)*3+1 = 4.
                        stiffnessMatrix.addElement(localStiffnessMatrix.getElementByIndex(j, k), (x - 1) * 3 + localX, (y - 1) * 3 + localY);
                    }
                }
            }
        }
    }
}
