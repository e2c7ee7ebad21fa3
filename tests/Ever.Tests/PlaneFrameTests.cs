/*
 * Checks the frame solver against closed-form results for elementary structures. Each test builds
 * Node and Beam objects through node and beam; solve then numbers the nodes, fills the nodal load
 * vector and constructs PlaneFrame, and the moments, shears, axial forces, displacements and
 * rotations read back are compared through near. One test expects a movable structure to fail with
 * a singular-matrix message, and the last two call Matrice row reduction and copying directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using StructureSolver;
using Xunit;

namespace Ever.Tests
{
    // The models are built as button34_Click builds them: nodes numbered from 1 in list order,
    // three load entries per node, restraints from the node type, Beam with its hinges, then PlaneFrame.
    public class PlaneFrameTests
    {
        /// <summary>
        /// With these values EJ is 2e4 and EA is 2e6, so a 3 m cantilever under 10 at the tip
        /// deflects 10 * 27 / (3 * 2e4) = 0.0045.
        /// </summary>
        const double E = 2e8, J = 1e-4, A = 1e-2;
        static readonly Material steel = new Material(E, "Steel", 78.5);
        static readonly SectionProperties section = new SectionProperties(J, A, "S");

        /// <summary>
        /// The tests use the flags this way: all three for a fixed end, the first two for a pin,
        /// and only the second for a roller.
        /// </summary>
        static Node node(double x, double y, bool rx = false, bool ry = false, bool rz = false)
        {
            Node n = new Node(x, y);
            n.setCostraints(rx, ry, rz);
            return n;
        }

        /// <summary>
        /// Hinges are set after construction; when no loads are passed, params gives an empty array
        /// and the beam carries no member load.
        /// </summary>
        static Beam beam(Node first, Node last, bool startHinge, bool endHinge, params MemberLoadPattern[] loads)
        {
            Beam b = new Beam(steel, section, first, last, loads.ToList());
            b.startHinge = startHinge;
            b.endhinge = endHinge;
            return b;
        }

        /// <summary>
        /// Load keys are zero-based positions in nodes while the IDs are one-based, so key 1 fills
        /// rows 3, 4 and 5 for the second node, and nodes without a key keep zeros; the
        /// singular-structure test expects its exception from this call.
        /// </summary>
        static PlaneFrame solve(Node[] nodes, Beam[] beams, Dictionary<int, double[]> nodalLoads = null)
        {
            Matrice loads = new Matrice(nodes.Length * 3, 1);
            for (int i = 0; i < nodes.Length; i++)
            {
                nodes[i].SetID(i + 1);
                double[] f;
                if (nodalLoads != null && nodalLoads.TryGetValue(i, out f))
                    for (int k = 0; k < 3; k++)
                        loads.setElement(f[k], i * 3 + k, 0);
            }
            return new PlaneFrame(nodes.ToList(), beams.ToList(), loads);
        }

        static void near(double expected, double actual)
        {
            // The tolerance is relative, one part in a million, with a floor of 1e-9 absolute that
            // applies when the expected value is zero; for an expected 30 the allowed error is
            // 3e-5.
            Assert.True(Math.Abs(expected - actual) <= 1e-6 * Math.Max(1e-3, Math.Abs(expected)),
                "expected " + expected + ", got " + actual);
        }

        [Fact]
        public void CantileverUnderTipForce()
        {
            double L = 3, P = 10;
            Node n1 = node(0, 0, true, true, true), n2 = node(L, 0);
            PlaneFrame frame = solve(new[] { n1, n2 }, new[] { beam(n1, n2, false, false) },
                new Dictionary<int, double[]> { { 1, new[] { 0, -P, 0 } } });

            near(P * L, frame.getBeamMomentAt(0, 0));
            near(0, frame.getBeamMomentAt(0, L));
            near(P, frame.getBeamShearAt(0, L / 2));
            // -10 * 27 / (3 * 2e4) = -0.0045; index 1 is the vertical component.
            near(-P * L * L * L / (3 * E * J), frame.getBeamDeflection(0, L)[1]);
            near(0, frame.getBeamDeflection(0, 0)[1]);
            // the tip turns clockwise, as the deflection curve slopes down
            near(-P * L * L / (2 * E * J), frame.beams[0].getRotationAt(L));
        }

        [Fact]
        public void SimplySupportedBeamUnderUniformNormalLoad()
        {
            double L = 4, w = 5;
            Node n1 = node(0, 0, true, true), n2 = node(L, 0, false, true);
            PlaneFrame frame = solve(new[] { n1, n2 }, new[] { beam(n1, n2, false, false,
                new MemberLoadPattern(TypeLoadPattern.uniformNormalLoading, w),
                new MemberLoadPattern(TypeLoadPattern.uniformParallelLoading, 0)) });

            // For L = 4 and w = 5, the midspan moment is -10 (sagging is negative), the end shears
            // are +10 and -10, and the midspan deflection is -5 * 5 * 256 / (384 * 2e4), about
            // -8.33e-4.
            near(-w * L * L / 8, frame.getBeamMomentAt(0, L / 2));
            near(0, frame.getBeamMomentAt(0, L));
            near(w * L / 2, frame.getBeamShearAt(0, 0));
            near(-w * L / 2, frame.getBeamShearAt(0, L));
            near(0, frame.getBeamShearAt(0, L / 2));
            near(-5 * w * Math.Pow(L, 4) / (384 * E * J), frame.getBeamDeflection(0, L / 2)[1]);
            // The zero parallel load must add no axial force.
            near(0, frame.getBeamAxialForceAt(0, 0));
            near(-w * L * L * L / (24 * E * J), frame.beams[0].getRotationAt(0));
            near(0, frame.beams[0].getRotationAt(L / 2));
        }

        [Fact]
        public void BeamLoadInGlobalOrLocalAxesOfAHorizontalBeam()
        {
            // button34_Click hands each beam to LoadWrapper; a horizontal beam needs only its real end points
            double L = 4, w = 5;
            // GetUninitializedObject skips the constructor, so every other coordinate stays zero
            // and the beam runs from the origin to (4, 0), where the local and global axes
            // coincide.
            Ever.visualBeam horizontal = (Ever.visualBeam)RuntimeHelpers.GetUninitializedObject(typeof(Ever.visualBeam));
            horizontal.x2R = L;
            foreach (Ever.refSystem axes in new[] { Ever.refSystem.global, Ever.refSystem.local })
            {
                Node n1 = node(0, 0, true, true), n2 = node(L, 0, false, true);
                // A global y component of -w must give the same moment and deflection as a
                // uniformNormalLoading of w, in both reference systems.
                Ever.LoadWrapper load = new Ever.LoadWrapper(axes, 0, -w, "q");
                PlaneFrame frame = solve(new[] { n1, n2 }, new[] { beam(n1, n2, false, false,
                    load.getBeamEquivalentLoadList(horizontal).ToArray()) });
                near(-w * L * L / 8, frame.getBeamMomentAt(0, L / 2));
                near(-5 * w * Math.Pow(L, 4) / (384 * E * J), frame.getBeamDeflection(0, L / 2)[1]);
            }
        }

        [Fact]
        public void BarUnderUniformParallelLoad()
        {
            double L = 4, p = 3;
            Node n1 = node(0, 0, true, true, true), n2 = node(L, 0);
            PlaneFrame frame = solve(new[] { n1, n2 }, new[] { beam(n1, n2, false, false,
                new MemberLoadPattern(TypeLoadPattern.uniformParallelLoading, p)) });

            // With the first node fixed, the axial force falls as p (L - x): 12, then 6, then 0 at
            // the free end, which moves 3 * 16 / (2 * 2e6) = 1.2e-5 along x.
            near(p * L, frame.getBeamAxialForceAt(0, 0));
            near(p * L / 2, frame.getBeamAxialForceAt(0, L / 2));
            near(0, frame.getBeamAxialForceAt(0, L));
            near(p * L * L / (2 * E * A), frame.getBeamDeflection(0, L)[0]);
            near(0, frame.getBeamDeflection(0, L)[1]);
            near(0, frame.getBeamMomentAt(0, 0));
        }

        [Fact]
        public void ProppedCantileverWithHingeAtEitherEnd()
        {
            double L = 4, w = 5;
            // One MemberLoadPattern serves both frames, since it holds only its type and value.
            MemberLoadPattern load = new MemberLoadPattern(TypeLoadPattern.uniformNormalLoading, w);

            // hinge at the first end, on a pin; fixed at the last node
            Node a1 = node(0, 0, true, true), a2 = node(L, 0, true, true, true);
            PlaneFrame first = solve(new[] { a1, a2 }, new[] { beam(a1, a2, true, false, load) });
            // With the hinge on the pin and the far end fixed, the results are a reaction of 3 * 5
            // * 4 / 8 = 7.5, a fixed-end moment of 5 * 16 / 8 = 10, and a midspan deflection of 5
            // * 256 / (192 * 2e4), about 3.33e-4.
            near(3 * w * L / 8, first.getBeamShearAt(0, 0));
            near(0, first.getBeamMomentAt(0, 0));
            near(w * L * L / 8, first.getBeamMomentAt(0, L));
            near(-w * Math.Pow(L, 4) / (192 * E * J), first.getBeamDeflection(0, L / 2)[1]);

            // the mirror: fixed at the first node, hinge at the last end on a roller
            Node b1 = node(0, 0, true, true, true), b2 = node(L, 0, false, true);
            PlaneFrame last = solve(new[] { b1, b2 }, new[] { beam(b1, b2, false, true, load) });
            // In the mirror case the fixed end takes the larger share, 5 * 5 * 4 / 8 = 12.5, and
            // the hinge end's moment is zero.
            near(5 * w * L / 8, last.getBeamShearAt(0, 0));
            near(w * L * L / 8, last.getBeamMomentAt(0, 0));
            near(0, last.getBeamMomentAt(0, L));
            near(-w * Math.Pow(L, 4) / (192 * E * J), last.getBeamDeflection(0, L / 2)[1]);
        }

        [Fact]
        public void TwoBarTrussWithEveryBeamHinged()
        {
            double P = 10;
            Node n1 = node(0, 0, true, true), n2 = node(4, 0, true, true), n3 = node(2, 2);
            PlaneFrame frame = solve(new[] { n1, n2, n3 },
                new[] { beam(n1, n3, true, true), beam(n2, n3, true, true) },
                new Dictionary<int, double[]> { { 2, new[] { 0, -P, 0 } } });

            // Both bars lie at 45 degrees and share the load equally, so N = -10 / (2 * 0.7071),
            // about -7.07, which is compression.
            double N = -P / (2 * Math.Sin(Math.PI / 4));
            near(N, frame.getBeamAxialForceAt(0, 1));
            near(N, frame.getBeamAxialForceAt(1, 1));
            near(0, frame.getBeamMomentAt(0, 1));
            near(0, frame.getBeamShearAt(1, 1));
            // the top node moves down by N * L / (E A) / sin 45
            double L = 2 * Math.Sqrt(2);
            // With L = 2√2 this is about -1.41e-5; the horizontal component is zero by symmetry.
            near(N * L / (E * A) / Math.Sin(Math.PI / 4), frame.getBeamDeflection(0, L)[1]);
            near(0, frame.getBeamDeflection(0, L)[0]);
        }

        [Fact]
        public void VerticalCantileverUnderHorizontalTipForce()
        {
            double L = 3, P = 10;
            Node n1 = node(0, 0, true, true, true), n2 = node(0, L);
            PlaneFrame frame = solve(new[] { n1, n2 }, new[] { beam(n1, n2, false, false) },
                new Dictionary<int, double[]> { { 1, new[] { P, 0, 0 } } });

            near(P * L, frame.getBeamMomentAt(0, 0));
            near(0, frame.getBeamAxialForceAt(0, 0));
            // For this vertical member the tip moves along index 0 by 0.0045, so getBeamDeflection
            // gives global components, not the beam's local ones.
            near(P * L * L * L / (3 * E * J), frame.getBeamDeflection(0, L)[0]);
            near(0, frame.getBeamDeflection(0, L)[1]);
        }

        [Fact]
        public void StructureThatCanMoveIsSingular()
        {
            // n1 is pinned and n2 is free, so the beam can swing about n1 and the stiffness matrix
            // has no inverse; the solver must report this with a message containing Matrice
            // Singolare.
            Node n1 = node(0, 0, true, true), n2 = node(4, 0);
            Exception ex = Assert.ThrowsAny<Exception>(() => solve(new[] { n1, n2 }, new[] { beam(n1, n2, false, false) },
                new Dictionary<int, double[]> { { 1, new[] { 0, -10.0, 0 } } }));
            Assert.Contains("Matrice Singolare", ex.Message);
        }

        [Fact]
        public void RowReductionOfARankDeficientMatrixKeepsEveryColumn()
        {
            // Dividing the first row by 2 gives [1, 2, 0, 1]; the zero row has no pivot, and the
            // result must still keep all four columns.
            Matrice r = MatriceQuadrata.toRREF(new double[,] { { 2, 4, 0, 2 }, { 0, 0, 0, 0 } });
            Assert.Equal(4, r.matrice.GetLength(1));
            near(1, r.matrice[0, 0]);
            near(2, r.matrice[0, 1]);
            near(1, r.matrice[0, 3]);
        }

        [Fact]
        public void SquareMatrixMadeFromAnotherOwnsItsElements()
        {
            // Beam inverts its transformation matrix through this copy
            Matrice source = new Matrice(2, 2, new double[,] { { 1, 2 }, { 3, 4 } });
            MatriceQuadrata copy = new MatriceQuadrata(source);
            copy.setElement(9, 0, 0);
            // After the change the copy is [[9, 2], [3, 4]], with determinant 36 - 6 = 30, while
            // the source keeps its 1.
            near(9 * 4 - 2 * 3, copy.determinante());
            near(1, source.matrice[0, 0]);
        }
    }
}
