/*
 * Exercises the geometry and pathfinding helpers without a window: triangle normals, ray hits and
 * point distances, the bounding-box helpers, a matrix built from a direction, and A* both as a
 * single call and as an incremental pathfinder that works within a per-tick budget. The path tests
 * all search the small grid that Passable describes, where a wall splits the left side from the
 * right except at one gap.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Alneren.XNA;
using Alneren.XNA.Graphics;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tests
{
    public class GeometryTests
    {
        /// <summary>
        /// This triangle lies in the z = 0 plane, with corners at the origin, unit X and unit Y.
        /// </summary>
        static readonly STriangle Triangle = new STriangle(Vector3.Zero, Vector3.UnitX, Vector3.UnitY);

        [Fact]
        public void TriangleGivesNormalRayHitsAndDistance()
        {
            Assert.Equal(-Vector3.UnitZ, Triangle.Normal);

            var fromFront = new Ray(new Vector3(0.25f, 0.25f, 1), -Vector3.UnitZ);
            var fromBack = new Ray(new Vector3(0.25f, 0.25f, -1), Vector3.UnitZ);
            var beside = new Ray(new Vector3(2, 2, 1), -Vector3.UnitZ);
            // With culling on, only the ray coming from z = 1 hits; with culling off, the ray from
            // z = -1 hits too, also at distance 1.
            Assert.Equal(1f, Triangle.Intersects(fromFront, true));
            Assert.Null(Triangle.Intersects(fromBack, true));
            Assert.Equal(1f, Triangle.Intersects(fromBack, false));
            Assert.Null(Triangle.Intersects(beside, false));
            Triangle.Intersects(ref fromBack, out float? hit);
            Assert.Equal(1f, hit);

            // Only a point on the z > 0 side gets a distance, here 2, together with its foot on
            // the plane. The point at z = -2 gets null.
            Vector3 above = new Vector3(0.25f, 0.25f, 2), below = new Vector3(0.25f, 0.25f, -2);
            Triangle.Distance(ref above, out float? distance, out Vector3? closest);
            Assert.Equal(2f, distance);
            Assert.Equal(new Vector3(0.25f, 0.25f, 0), closest);
            Triangle.Distance(ref below, out distance);
            Assert.Null(distance);
        }

        [Fact]
        public void BoundingBoxHelpersMoveScaleTransformAndIntersect()
        {
            var box = new BoundingBox(-Vector3.One, Vector3.One);
            Assert.Equal(new BoundingBox(Vector3.Zero, 2 * Vector3.One), HelperBoundingBox.Translate(box, Vector3.One));
            // Scale works about the origin, so the box from -1 to 1 becomes -2 to 2.
            Assert.Equal(new BoundingBox(-2 * Vector3.One, 2 * Vector3.One), HelperBoundingBox.Scale(box, 2));
            // A quarter turn about Z maps (x, y) to (-y, x). The box from (0, 0, 0) to (2, 1, 1)
            // therefore spans x from -1 to 0 and y from 0 to 2. Rounding removes the float error
            // the turn introduces.
            BoundingBox turned = HelperBoundingBox.Transform(new BoundingBox(Vector3.Zero, new Vector3(2, 1, 1)), Matrix.CreateRotationZ(MathHelper.PiOver2));
            Assert.Equal(new Vector3(-1, 0, 0), Round(turned.Min));
            Assert.Equal(new Vector3(0, 2, 1), Round(turned.Max));

            Vector3 center = new Vector3(1, 2, 3);
            float radius = 2;
            // The box is the centre plus or minus the radius: (1, 2, 3) plus or minus 2.
            HelperBoundingBox.FromSphere(ref center, ref radius, out BoundingBox fromSphere);
            Assert.Equal(new BoundingBox(new Vector3(-1, 0, 1), new Vector3(3, 4, 5)), fromSphere);
            // A fixed seed makes the 20 random points the same on every run.
            var random = new Random(1);
            for (int i = 0; i < 20; i++)
                Assert.Equal(ContainmentType.Contains, fromSphere.Contains(HelperBoundingBox.RandomPositionWithin(random, fromSphere)));

            // No corner of this triangle is inside the box, but the box's edges pass through it.
            var large = new STriangle(new Vector3(-10, -10, 0), new Vector3(10, -10, 0), new Vector3(0, 10, 0));
            HelperBoundingBox.Intersects(ref box, ref large, out bool crossing);
            Assert.True(crossing);
            var far = HelperBoundingBox.Translate(box, new Vector3(0, 0, 5));
            HelperBoundingBox.Intersects(ref far, ref large, out bool apart);
            Assert.False(apart);
        }

        [Fact]
        public void FromDirectionTurnsForwardOntoTheDirection()
        {
            // The directions include Forward itself, its opposite, a perpendicular one and a
            // skewed one.
            foreach (Vector3 direction in new[] { Vector3.Forward, Vector3.Backward, Vector3.Up, Vector3.Normalize(new Vector3(1, 2, 3)) })
                Assert.Equal(Round(direction), Round(Vector3.TransformNormal(Vector3.Forward, HelperMatrix.FromDirection(direction))));
        }

        static Vector3 Round(Vector3 v)
        {
            return new Vector3((float)Math.Round(v.X, 3), (float)Math.Round(v.Y, 3), (float)Math.Round(v.Z, 3));
        }

        // A 5 x 5 grid with a wall at x = 2 that is open only at y = 4.
        static float Passable(Point from, Point to)
        {
            if (to.X < 0 || to.Y < 0 || to.X > 4 || to.Y > 4) return 0;
            return to.X == 2 && to.Y < 4 ? 0 : 1;
        }

        /// <summary>
        /// Checks both ends, checks that every step enters a passable cell, and checks that every
        /// step is between 1 and largestStep cells in Manhattan length: 1 for four-way moves, 2 for
        /// diagonal ones.
        /// </summary>
        static void AssertConnected(List<Point> path, Point start, Point goal, int largestStep)
        {
            Assert.Equal(start, path[0]);
            Assert.Equal(goal, path[path.Count - 1]);
            for (int i = 1; i < path.Count; i++)
            {
                Assert.True(Passable(path[i - 1], path[i]) > 0);
                Assert.InRange(Math.Abs(path[i].X - path[i - 1].X) + Math.Abs(path[i].Y - path[i - 1].Y), 1, largestStep);
            }
        }

        [Fact]
        public void AStarFindsAPathAroundTheWall()
        {
            Assert.True(HelperPathfinding.AStar(new Point(0, 0), new Point(4, 0), false, Passable, 1000, out List<Point> path));
            AssertConnected(path, new Point(0, 0), new Point(4, 0), 1);
            // The only way from (0, 0) to (4, 0) goes through the gap at (2, 4).
            Assert.Contains(new Point(2, 4), path);

            Assert.True(HelperPathfinding.AStar(new Point(0, 0), new Point(4, 0), true, Passable, 1000, out List<Point> diagonal));
            AssertConnected(diagonal, new Point(0, 0), new Point(4, 0), 2);
            Assert.True(diagonal.Count < path.Count);

            // (2, 0) is itself a wall cell, so the search fails and returns an empty list.
            Assert.False(HelperPathfinding.AStar(new Point(0, 0), new Point(2, 0), false, Passable, 1000, out List<Point> blocked));
            Assert.Empty(blocked);
        }

        [Fact]
        public void AStarOutOfTimeReturnsThePathSoFar()
        {
            // Every passability check sleeps 2 ms. With 0 passed as the limit, the call still
            // returns true, but with a partial path that starts at the start and stops short of
            // the goal.
            HelperPathfinding.CellPassable slow = (from, to) => { Thread.Sleep(2); return Passable(from, to); };
            Assert.True(HelperPathfinding.AStar(new Point(0, 0), new Point(4, 0), false, slow, 0, out List<Point> path));
            Assert.Equal(new Point(0, 0), path[0]);
            Assert.NotEqual(new Point(4, 0), path[path.Count - 1]);
        }

        [Fact]
        public void IncrementalPathfinderWorksWithinItsIterationBudget()
        {
            var finder = new CAStarPathfinder(new Point(0, 0), new Point(4, 0), false, Passable);
            // A tick of a single iteration cannot finish, and reading Path while the search is
            // still running throws.
            Assert.False(finder.Tick(1, 1000));
            Assert.True(finder.Pathing);
            Assert.Throws<InvalidOperationException>(() => finder.Path);
            int ticks = 1;
            while (!finder.Tick(1, 1000)) ticks++;
            Assert.True(ticks > 5);
            Assert.True(finder.Success);
            AssertConnected(finder.Path, new Point(0, 0), new Point(4, 0), 1);

            // A goal on a wall cell makes Initialize return false, and the pathfinder is left idle
            // with an empty path.
            Assert.False(finder.Initialize(new Point(0, 0), new Point(2, 1), false, Passable));
            Assert.False(finder.Pathing);
            Assert.False(finder.Tick(10, 1000));
            Assert.Empty(finder.Path);
        }
    }
}
