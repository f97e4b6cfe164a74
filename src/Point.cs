using System;

/// <summary>
/// The constructor takes y before x, matching the [row, column] indexing of the grid arrays.
/// </summary>
public struct Point
{
    private int x;
    private int y;

    //Creates a point as defined
    public Point(int y, int x)
    {
        this.x = x;
        this.y = y;
    }
    public int X
    {
        get { return x; }
    }
    public int Y
    {
        get { return y; }
    }
    public Point Clone()
    {
        return new Point(y, x);
    }
    /// <summary>
    /// Does not find the absolute value of the distance, but calculates New York Distance in absolute value
    /// terms. You would not do this for efficiency, as the square-root function is much harder to calculate.
    /// Also - to generate the absolute values of arbitrary points, it would be really really hard.
    /// </summary>
    /// <param name="a">The first point</param>
    /// <param name="b">The second point</param>
    /// <returns>The distance between the two points in integer NY distance.</returns>
    private static int NewYorkDistance(Point a, Point b)
    {
        // Manhattan distance, for example from (1,2) to (4,6) it is 3 + 4 = 7.
        int xOffset = Math.Abs(a.x - b.x);
        int yOffset = Math.Abs(a.y - b.y);
        return xOffset + yOffset;
    }
}
