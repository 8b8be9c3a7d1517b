/*
 * Runs an A* grid search that can be spread across frames. Initialize resets the open and closed
 * lists, checks the goal with the passability callback and seeds the open list with the start
 * step; Tick then expands steps under an iteration and time budget until the search ends, after
 * which Path holds the route. Every neighbour test goes through HelperPathfinding.AStar_ExpandTo,
 * and the first non-null step it returns ends the search and becomes the tail of the path.
 * Pathing, Success and Path report the state the last Tick left behind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Alneren.XNA
{
    public class CAStarPathfinder
    {
        /// <summary>
        /// Initialize calls this with the goal as both arguments, and Tick passes it to
        /// AStar_ExpandTo for each neighbour; a result of zero or less at the goal makes Initialize
        /// give up.
        /// </summary>
        private HelperPathfinding.CellPassable myCellPassableFunction;

        private HelperPathfinding.CSearchStepList myOpen = new HelperPathfinding.CSearchStepList();
        private HelperPathfinding.CSearchStepList myClosed = new HelperPathfinding.CSearchStepList();
        private bool mySuccess;
        private List<Point> myPath = new List<Point>();
        private bool myAllowDiagonals;

        private Point myStart;
        private Point myGoal;

        /// <summary>
        /// myInitialized is false only before the first Initialize, so Tick returns false on a
        /// default-constructed instance; myPathing stays true while Tick still has work.
        /// </summary>
        private bool myInitialized;
        private bool myPathing;

        public CAStarPathfinder(Point start, Point goal, bool allowDiagonals, HelperPathfinding.CellPassable cellPassableFunction)
        {
            Initialize(start, goal, allowDiagonals, cellPassableFunction);
        }

        public CAStarPathfinder()
        {
        }

        public bool Initialize(Point start, Point goal, bool allowDiagonals, HelperPathfinding.CellPassable cellPassableFunction)
        {
            myCellPassableFunction = cellPassableFunction;
            myAllowDiagonals = allowDiagonals;
            myOpen.Clear();
            myClosed.Clear();
            mySuccess = false;
            myPath.Clear();
            myStart = start;
            myGoal = goal;

            // Check if goal is a valid position
            if (cellPassableFunction(goal, goal) <= 0)
            {
                // A rejected goal leaves the finder initialized but not pathing, so Tick returns
                // false at once and Path is empty.
                myInitialized = true;
                myPathing = false;
                return false;
            }

            // The start step has no previous step, and that null is what stops the path walk in
            // Tick.
            myOpen.Add(HelperPathfinding.CSearchStep.Create(myStart, null));

            myInitialized = true;
            myPathing = true;

            return true;
        }


        /// <summary>
        /// Expands enough nodes so that one iteration is each expansion.
        /// </summary>
        public bool Tick(int iterations, int timeLimitMilliseconds)
        {
            // Returns false before Initialize or while work remains, true on the call that ends
            // the search whether or not a path was found, and Success on any later call.
            if (!myInitialized)
            {
                return false;
            }

            if (!myPathing)
            {
                return mySuccess;
            }

            int startTicks = Environment.TickCount;

            HelperPathfinding.CSearchStep best = null;

            // now examine sucessors of all nodes in list
            int iter = 0;
            for (; myOpen.Count > 0; ++iter)
            {
                // The budget is checked only from the second expansion on, so a call that reaches
                // the loop expands at least one step even with a zero budget; with iterations 3 it
                // expands three steps and returns false at iter 3.
                if (iter > 0)
                {
                    int ticksThisFrame = Environment.TickCount - startTicks;

                    if (iter >= iterations || ticksThisFrame > timeLimitMilliseconds)
                    {
                        // Not done yet
                        return false;
                    }
                }

                // Move lowest cost state from open to closed
                HelperPathfinding.CSearchStep moving = myOpen.GetLowestCost(myGoal);
                myClosed.Add(moving);

                // Go right, left, up and down
                best = HelperPathfinding.AStar_ExpandTo(myOpen, myClosed, myCellPassableFunction, moving, new Point(moving.Point.X, moving.Point.Y - 1), ref myGoal);

                // Neighbours are tried up, down, left, right and then the four diagonals, and the
                // first that yields a step ends the search, so this order can decide which step
                // the path ends on.
                if (best != null)
                {
                    break;
                }

                best = HelperPathfinding.AStar_ExpandTo(myOpen, myClosed, myCellPassableFunction, moving, new Point(moving.Point.X, moving.Point.Y + 1), ref myGoal);

                if (best != null)
                {
                    break;
                }

                best = HelperPathfinding.AStar_ExpandTo(myOpen, myClosed, myCellPassableFunction, moving, new Point(moving.Point.X - 1, moving.Point.Y), ref myGoal);

                if (best != null)
                {
                    break;
                }


                best = HelperPathfinding.AStar_ExpandTo(myOpen, myClosed, myCellPassableFunction, moving, new Point(moving.Point.X + 1, moving.Point.Y), ref myGoal);

                if (best != null)
                {
                    break;
                }


                if (myAllowDiagonals)
                {
                    // now examine 4 corner successors of all nodes in list
                    best = HelperPathfinding.AStar_ExpandTo(myOpen, myClosed, myCellPassableFunction, moving, new Point(moving.Point.X - 1, moving.Point.Y - 1), ref myGoal);

                    if (best != null)
                    {
                        break;
                    }

                    best = HelperPathfinding.AStar_ExpandTo(myOpen, myClosed, myCellPassableFunction, moving, new Point(moving.Point.X + 1, moving.Point.Y - 1), ref myGoal);

                    if (best != null)
                    {
                        break;
                    }


                    best = HelperPathfinding.AStar_ExpandTo(myOpen, myClosed, myCellPassableFunction, moving, new Point(moving.Point.X - 1, moving.Point.Y + 1), ref myGoal);

                    if (best != null)
                    {
                        break;
                    }


                    best = HelperPathfinding.AStar_ExpandTo(myOpen, myClosed, myCellPassableFunction, moving, new Point(moving.Point.X + 1, moving.Point.Y + 1), ref myGoal);

                    if (best != null)
                    {
                        break;
                    }
                }
            }

            // Reached when a step was found or the open list ran dry; in the second case Success
            // stays false and Path stays empty.
            myPathing = false;

            if (best != null)
            {
                mySuccess = true;

                // Construct path
                HelperPathfinding.CSearchStep n = best;
                for (; n != null; n = n.PreviousStep)
                {
                    myPath.Add(n.Point);
                }

                // The walk collects points from the found step back to the start, so reversing
                // puts the start first.
                myPath.Reverse();
            }

            return true;
        }

        public bool Pathing
        {
            get { return myPathing; }
        }

        public bool Success
        {
            get { return mySuccess; }
        }

        /// <summary>
        /// Returns the same list that Initialize clears, so a caller keeping a route across
        /// searches must copy it.
        /// </summary>
        public List<Point> Path
        {
            get
            {
                if (myPathing)
                {
                    throw new InvalidOperationException("Still pathing.");
                }

                return myPath;
            }
        }

        public Point Start
        {
            get { return myStart; }
        }

        public Point Goal
        {
            get { return myGoal; }
        }

    }
}
