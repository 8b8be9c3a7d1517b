/*
 * Finds a path across a grid of cells with A*. AStar puts the start cell in a shared open list,
 * then repeatedly takes the open cell with the lowest estimate (steps so far plus Manhattan
 * distance), moves it to the closed list, and asks AStar_ExpandTo to open its four or eight
 * neighbours. A caller-supplied CellPassable decides which moves are allowed, and only whether its
 * value is above zero is used here. Each CSearchStep links back to the step it came from, so the
 * path is rebuilt by following those links once the goal is opened or the time limit runs out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Alneren.XNA
{
public static class HelperPathfinding
{
    // Cell passable function testing if the passage between the cells fromCoordinate and toCoordinate is passable. Returns a value greater than zero for
    // passable passage, the lower the value is, the better path is formed (cheaper).
    public delegate float CellPassable(Point fromCoordinate, Point toCoordinate);

    /// <summary>
    /// The open and closed sets are static, so every AStar call uses the same two lists; AStar
    /// clears them on entry and again before returning.
    /// </summary>
    private static CSearchStepList myOpen = new CSearchStepList();
    private static CSearchStepList myClosed = new CSearchStepList();

    /// <summary>
    /// Tries to find a path between two cells. Can be slowed but uses time limit, actually uses A* algorithm for finding path.
    /// </summary>
    /// <param name="start">Coordinate of path start.</param>
    /// <param name="goal">Coordinate of path end.</param>
    /// <param name="allowDiagonals">If diagonal movement is allowed.</param>
    /// <param name="cellPassableFunction">CellPassable function used for determining edge cost.</param>
    /// <param name="timeLimitMS">Maximum time in MS to find path.</param>
    /// <param name="path">Output path if found.</param>
    public static bool AStar(Point start, Point goal, bool allowDiagonals, CellPassable cellPassableFunction, int timeLimitMS, out List<Point> path)
    {
        // TickCount is in milliseconds, and the elapsed time since this point is later compared
        // with timeLimitMS.
        int searchStart = Environment.TickCount;

        myOpen.Clear();
        myClosed.Clear();

        CSearchStep solution = null;
        CSearchStep searchStep;

        bool result = false;
        path = new List<Point>();

        // If the function rejects the pair (start, goal), the search returns false with an empty
        // path before any cell is expanded.
        if (cellPassableFunction(start, goal) <= 0)
            return false;

        myOpen.Add(CSearchStep.Create(start, null));

        uint i = 0;
        while (myOpen.Count > 0)
        {
            // GetLowestCost needs a non-empty list, which the loop condition ensures; the chosen
            // step is removed from the open list before it is added to the closed list.
            searchStep = myOpen.GetLowestCost(goal);
            myClosed.Add(searchStep);

            // The time check is skipped on the first pass, so the start cell is always expanded.
            // On timeout the current step becomes the solution, so AStar returns true with a path
            // that ends at that cell rather than at goal.
            if (i > 0)
            {
                int searchTime = Environment.TickCount - searchStart;
                if (searchTime > timeLimitMS)
                {
                    solution = searchStep;
                    break;
                }
            }

            // Neighbours are tried up, down, left, right, then the four corners when diagonals are
            // allowed. The goal is detected when it is first opened, not when it is taken from the
            // list, and the first neighbour equal to goal ends the search.
            solution = AStar_ExpandTo(myOpen, myClosed, cellPassableFunction, searchStep, new Point(searchStep.Point.X, searchStep.Point.Y - 1), ref goal);
            if (solution != null)
                break;

            solution = AStar_ExpandTo(myOpen, myClosed, cellPassableFunction, searchStep, new Point(searchStep.Point.X, searchStep.Point.Y + 1), ref goal);
            if (solution != null)
                break;

            solution = AStar_ExpandTo(myOpen, myClosed, cellPassableFunction, searchStep, new Point(searchStep.Point.X - 1, searchStep.Point.Y), ref goal);
            if (solution != null)
                break;

            solution = AStar_ExpandTo(myOpen, myClosed, cellPassableFunction, searchStep, new Point(searchStep.Point.X + 1, searchStep.Point.Y), ref goal);
            if (solution != null)
                break;
            if (allowDiagonals)
            {
                solution = AStar_ExpandTo(myOpen, myClosed, cellPassableFunction, searchStep, new Point(searchStep.Point.X - 1, searchStep.Point.Y - 1), ref goal);
                if (solution != null)
                    break;

                solution = AStar_ExpandTo(myOpen, myClosed, cellPassableFunction, searchStep, new Point(searchStep.Point.X + 1, searchStep.Point.Y - 1), ref goal);
                if (solution != null)
                    break;

                solution = AStar_ExpandTo(myOpen, myClosed, cellPassableFunction, searchStep, new Point(searchStep.Point.X - 1, searchStep.Point.Y + 1), ref goal);
                if (solution != null)
                    break;

                solution = AStar_ExpandTo(myOpen, myClosed, cellPassableFunction, searchStep, new Point(searchStep.Point.X + 1, searchStep.Point.Y + 1), ref goal);
                if (solution != null)
                    break;
            }

            i += 1;
        }

        // Follows PreviousStep links from the found step back to the start, whose link is null,
        // then reverses the list so that path[0] is start.
        if (solution != null)
        {
            result = true;
            while (solution != null)
            {
                path.Add(solution.Point);
                solution = solution.PreviousStep;
            }
            path.Reverse();
        }

        myOpen.Clear();
        myClosed.Clear();

        return result;
    }

    /// <summary>
    /// Opens a neighbour only if the move from expanding has a positive value and the cell is in
    /// neither list, so each coordinate is held at most once and Dictionary.Add never sees a
    /// duplicate key. A cell already opened or closed keeps the parent it was first given. Returns
    /// the new step when it is the goal, otherwise null.
    /// </summary>
    internal static CSearchStep AStar_ExpandTo(CSearchStepList OPEN, CSearchStepList CLOSED, CellPassable cellPassableFunction, CSearchStep expanding, Point opening, ref Point goal)
    {
        if (cellPassableFunction(expanding.Point, opening) > 0)
        {
            CSearchStep step = CSearchStep.Create(opening, expanding);
            if ((!CLOSED.Contains(step)) && (!OPEN.Contains(step)))
            {
                OPEN.Add(step);
                if (opening == goal)
                    return step;
            }
        }
        return null;
    }

    /////////////////////////////////////
    /// CUSTOM CLASSES
    /////////////////////////////////////
    internal class CSearchStepList
    {
        /// <summary>
        /// Steps are keyed by a single int built from their coordinates, so Contains matches by
        /// cell, not by object identity.
        /// </summary>
        private Dictionary<int, CSearchStep> myItems = new Dictionary<int, CSearchStep>();

        private static int Key(CSearchStep searchStep)
        {
            // Example: X=3, Y=2 gives 2*2147483+3 = 4294969.
            return searchStep.Point.Y * 2147483 + searchStep.Point.X;
        }

        internal void Add(CSearchStep step)
        {
            myItems.Add(Key(step), step);
        }

        internal void Remove(CSearchStep step)
        {
            Remove(step, true);
        }

        internal void Remove(CSearchStep step, bool deactivate)
        {
            int key = Key(step);
            myItems.Remove(key);
        }

        internal void Clear()
        {
            myItems.Clear();
        }

        internal bool Contains(CSearchStep step)
        {
            return myItems.ContainsKey(Key(step));
        }

        internal int Count
        {
            get { return myItems.Count; }
        }

        /// <summary>
        /// Scans every item for the smallest GetCost, and on ties the first one met in dictionary
        /// enumeration wins. The chosen step is removed from the list. On an empty list stepResult
        /// stays null and Remove throws when building its key, so callers check Count first.
        /// </summary>
        internal CSearchStep GetLowestCost(Point goal)
        {
            float result = float.MaxValue;
            float tmpCost;
            CSearchStep stepResult = null;
            foreach (CSearchStep step in myItems.Values)
            {
                tmpCost = step.GetCost(goal);
                if (tmpCost < result)
                {
                    result = tmpCost;
                    stepResult = step;
                }
            }
            Remove(stepResult, false);
            return stepResult;
        }
    }

    internal class CSearchStep
    {
        private Point myPoint;
        private CSearchStep myPreviousStep;
        /// <summary>
        /// Cached path length from the start cell; float.MinValue marks it as not yet computed.
        /// </summary>
        private float myDepth;

        private CSearchStep(Point point, CSearchStep previousStep)
        {
            myPoint = point;
            myPreviousStep = previousStep;
            myDepth = float.MinValue;
        }

        internal static CSearchStep Create(Point point, CSearchStep previousStep)
        {
            return new CSearchStep(point, previousStep);
        }

        /// <summary>
        /// Estimated total cost is the depth so far plus the Manhattan distance to goal. Example:
        /// depth 1.41 at (2,3) with goal (5,1) gives 1.41+3+2 = 6.41.
        /// </summary>
        internal float GetCost(Point goal)
        {
            float result = GetDepth();
            if (myPoint.X > goal.X)
                result += myPoint.X - goal.X;
            else
                result += goal.X - myPoint.X;
            if (myPoint.Y > goal.Y)
                result += myPoint.Y - goal.Y;
            else
                result += goal.Y - myPoint.Y;

            return result;
        }

        /// <summary>
        /// Computed on the first call by walking the chain back to the start, adding 1.41 for a
        /// step that changes both X and Y and 1.0 otherwise; later calls return the cached value.
        /// The chain is fixed at creation, so the cache stays valid. The CellPassable value does
        /// not enter this sum.
        /// </summary>
        internal float GetDepth()
        {
            if (myDepth < 0)
            {
                myDepth = 0;
                CSearchStep tmpStep = this;
                while ((tmpStep != null) && (tmpStep.myPreviousStep != null))
                {
                    if ((tmpStep.myPoint.X != tmpStep.myPreviousStep.myPoint.X) && (tmpStep.myPoint.Y != tmpStep.myPreviousStep.myPoint.Y))
                        myDepth += 1.41f;
                    else
                        myDepth += 1.0f;
                    tmpStep = tmpStep.myPreviousStep;
                }
            }
            return myDepth;
        }

        internal Point Point
        {
            get { return myPoint; }
        }

        internal CSearchStep PreviousStep
        {
            get { return myPreviousStep; }
        }
    }
}
}
