/*
 * Describes a pixel region on a map of mapSize and converts it lazily between four forms:
 * horizontal runs of offsets y * width + x, a GraphicsPath whose origin is the map center,
 * vertical runs ordered by column, and contours of pixel-corner offsets. Factory methods set
 * either the runs or the path. The RunX, Path, RunY and NodeContours getters build a missing form
 * on first use from the form that is present, then keep it in its field. A path becomes runs by
 * filling it on a bitmap and scanning for the fill color; runs become a path by tracing contours
 * row by row and adding each one as a polygon. RunXFromFlag narrows an existing region to the
 * pixels whose map entries carry given flag bits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;
using System.Collections.Concurrent;

namespace HalosProcessTools
{
  public class ImageRoi
  {
    /// <summary>
    /// Width is the row stride of every offset in this class, and half of each dimension is the
    /// shift between path coordinates and pixel positions.
    /// </summary>
    internal Size mapSize;
    /// <summary>
    /// Pairs of [start, end) offsets in ascending order; each run stays within one row.
    /// </summary>
    int[] runX;
    /// <summary>
    /// Vertical runs as [start, end) offset pairs stepping by width, sorted column by column.
    /// </summary>
    int[] runY;
    /// <summary>
    /// Path coordinates have (0,0) at the map center, not at the top-left pixel.
    /// </summary>
    GraphicsPath path;
    /// <summary>
    /// Each list is one outline of pixel-corner offsets, later turned into a polygon.
    /// </summary>
    List<List<int>> nodeContours;
    /// <summary>
    /// Zero means not computed yet, so an empty region is recounted on every read.
    /// </summary>
    int pxlCount;

    internal int[] RunX
    {
      get
      {
        // With neither runs nor a path set, an empty array is cached, so the getter returns it
        // rather than null.
        if (runX == null)
        {
          if (path != null)
            runX = PxlRunXFromPath(mapSize, path);
          else
            runX = new int[0];
        }
        return runX;
      }
      set { runX = value; }
    }

    public int[] RunY
    {
      get
      {
        // Goes through RunX, so a region built from a path is rasterized first.
        if (runY == null)
          runY = RunYFromRunX(mapSize, RunX);
        return runY;
      }
    }

    internal GraphicsPath Path
    {
      get
      {
        // Only runs already held are traced; if neither form is set this returns null rather than
        // an empty path.
        if (path == null && runX != null)
          path = PathFromRunX(mapSize, runX);
        return path;
      }
      set { path = value; }
    }

    public List<List<int>> NodeContours
    {
      get
      {
        // Goes through RunX, so a path-only region is rasterized before tracing.
        if (nodeContours == null) nodeContours = NodeContoursFromRunX(mapSize, RunX);
        return nodeContours;
      }
    }

    internal ImageRoi(Size mapSize)
    {
      this.mapSize = mapSize;
    }

    /// <summary>
    /// The same runs as RunX: pairs of [start, end) offsets y * width + x.
    /// </summary>
    public int[] PxlRunX
    {
      get { return RunX; }
    }

    /// <summary>
    /// Uses an 8-pixel margin; the center is measured from the map center, so (0,0) is the middle
    /// of the map.
    /// </summary>
    public static ImageRoi Circle(Size mapSize, PointF center, float diam)
    {
      return Circle(mapSize, 8, center, diam);
    }

    public static ImageRoi Circle(Size mapSize, float centerX, float centerY, float diam)
    {
      return Circle(mapSize, new PointF(centerX, centerY), diam);
    }

    internal static ImageRoi Circle(Size mapSize, int margin, PointF center, float diam)
    {
      return new ImageRoi(mapSize) {
        RunX = RunXFromCircle(mapSize, margin, center, diam)
      };
    }

    /// <summary>
    /// GraphicsPath fills with the alternate rule by default, so the inner ellipse cuts a hole out
    /// of the outer one when the path is rasterized. Coordinates are relative to the map center,
    /// matching the translation applied in PxlRunXFromPath.
    /// </summary>
    internal static ImageRoi Ring(Size mapSize, PointF center, float extDiam, float intDiam)
    {
      GraphicsPath path = new GraphicsPath();
      path.AddEllipse(center.X - (extDiam/2), center.Y - (extDiam/2), extDiam, extDiam);
      path.AddEllipse(center.X - (intDiam/2), center.Y - (intDiam/2), intDiam, intDiam);
      return new ImageRoi(mapSize) { Path = path };
    }

    public static ImageRoi Ring(Size mapSize, float centerX, float centerY, float extDiam, float intDiam)
    {
      return Ring(mapSize, new PointF(centerX, centerY), extDiam, intDiam);
    }

    /// <summary>
    /// The new region keeps roi's map size; its runs are the pixels of roi whose map entries share
    /// a bit with flagMask.
    /// </summary>
    internal static ImageRoi FromFlag(int[] map, int flagMask, ImageRoi roi)
    {
      return new ImageRoi(roi.mapSize) { RunX = RunXFromFlag(map, flagMask, roi) };
    }

    internal static ImageRoi FromPath(GraphicsPath path, Size mapSize)
    {
      return new ImageRoi(mapSize) { Path = path };
    }

    internal static ImageRoi FromRunX(int[] runX, Size mapSize)
    {
      return new ImageRoi(mapSize) { RunX = runX };
    }

    /// <summary>
    /// Center of the bounding box of the runs, in pixels from the top-left. Example on a 100-wide
    /// map: runs on rows 45 to 54 covering columns 47 up to 53 give yHigh 45, yLow 55, xLow 47 and
    /// xHigh 53, so the result is (50, 50).
    /// </summary>
    internal Point boundsCenter
    {
      get
      {
        if (RunX == null || RunX.Length == 0)
          return Point.Empty;
        // Runs ascend, so the first start gives the top row and the last end gives one past the
        // bottom row.
        int yHigh = RunX[0] / mapSize.Width;
        int yLow = (RunX[RunX.Length - 1] / mapSize.Width) + 1;

        int xLow = Int32.MaxValue, xHigh = Int32.MinValue;
        int xl, xh;
        // The extra i++ inside the body makes each pass read one start and its end.
        for (int i = 0; i < RunX.Length - 1; i++)
        {
          xl = RunX[i++] % mapSize.Width;
          if (xl < xLow) xLow = xl;
          xh = RunX[i] % mapSize.Width;
          if (xh > xHigh) xHigh = xh;
        }
        return new Point((xHigh + xLow) / 2, (yHigh + yLow) / 2);
      }
    }

    internal int PixelCount
    {
      get
      {
        // The sum of end - start over all pairs is cached, so a non-empty region is counted only
        // once.
        if (RunX == null || runX.Length < 2) pxlCount = 0;
        else if (pxlCount == 0)
        {
          for (int i = 0; i < runX.Length; i += 2)
            pxlCount += (runX[i + 1] - runX[i]);
        }
        return pxlCount;
      }
    }

    static int[] RunXFromCircle(Size mapSize, PointF center, float diameter)
    {
      return RunXFromCircle(mapSize, 8, center, diameter);
    }

    /// <summary>
    /// Builds one run per row from the circle's equation, keeping rows and columns at least margin
    /// pixels from every map edge. Example on a 100 by 100 map, center (0,0), diameter 10: offset
    /// is (50,50) and rows run from 45 to 54. For row 45, dY is -4.5 and x is sqrt(25 - 20.25),
    /// about 2.18, so the run covers columns 47 up to 53, offsets 4547 to 4553.
    /// </summary>
    static int[] RunXFromCircle(Size mapSize, int margin, PointF center, float diameter)
    {
      float rad = diameter/2;
      float sq = rad*rad;
      PointF offset = new PointF(center.X + mapSize.Width/2F, center.Y + mapSize.Height/2F);
      int yIn = (int)(offset.Y - (diameter / 2) + 0.5F);
      if (yIn < margin) yIn = margin;
      int yOut = (int)(offset.Y + (diameter / 2) + 0.5F);
      if (yOut > mapSize.Height - margin) yOut = mapSize.Height - margin;
      // Keeps the row count non-negative when the circle lies entirely within the top or bottom
      // margin, which yields an empty array.
      if (yOut < yIn) yOut = yIn;
      int xLeft = margin;
      int xRight = mapSize.Width - margin;
      float x;
      // Distance is measured from the vertical middle of each pixel row, then stepped by one row
      // per pass.
      float dY = (yIn + 0.5F - offset.Y);
      int[] runX = new int[(yOut - yIn)*2];
      int y = yIn;
      for (int i = 0; i < runX.Length; )
      {
        x = (float)Math.Sqrt(sq - dY*dY);
        int xa = (int)(offset.X - x);
        if (xa < xLeft) xa = xLeft;
        // Adding one makes the end exclusive, so the rightmost covered column is kept.
        int xb = (int)(offset.X + x) + 1;
        if (xb > xRight) xb = xRight;
        runX[i++] = y*mapSize.Width + xa;
        runX[i++] = y*mapSize.Width + xb;
        dY++;
        y++;
      }
      return runX;
    }

    static int[] PxlRunXFromPath(Size mapSize, GraphicsPath path)
    {
      // Rasterizes the path at map size and turns the red pixels back into runs; the graphics and
      // the bitmap are disposed before returning.
      Bitmap bmp = new Bitmap(mapSize.Width, mapSize.Height, PixelFormat.Format32bppRgb);
      Graphics g = Graphics.FromImage(bmp);
      g.Transform = new Matrix();
      // Moves the origin to the map center so that path coordinates relative to the center land on
      // the right pixels; PathFromRunX subtracts the same half sizes.
      g.TranslateTransform(mapSize.Width / 2, mapSize.Height / 2);
      g.FillPath(Brushes.Red, path);
      g.Dispose();
      int[] pxlRunX = PxlRunXFromColor(mapSize, bmp, Color.Red);
      bmp.Dispose();
      return pxlRunX;
    }

    /// <summary>
    /// Scans the locked bitmap pixel by pixel, reading each pixel as an int at y * width + x, and
    /// records an offset each time matching starts or stops. Only pixels exactly equal to color
    /// count. Example in a 10-wide bitmap: row 2 matching at columns 3 to 5 gives the pair 23, 26.
    /// </summary>
    unsafe static int[] PxlRunXFromColor(Size mapSize, Bitmap bmp, Color color)
    {
      List<int> pxlRunX = new List<int>();
      int width = bmp.Width;
      int height = bmp.Height;
      int mapWidth = mapSize.Width;
      int mapHeight = mapSize.Height;
      bool b = false;
      int i = 0;
      BitmapData bmpData = bmp.LockBits(new Rectangle(Point.Empty, bmp.Size), ImageLockMode.ReadWrite, PixelFormat.Format32bppRgb);
      int* begin = (int*)bmpData.Scan0;
      int argb = color.ToArgb();
      for (int y = 0; y < height; y++)
      {
        for (int x = 0; x < width; x++)
        {
          i = (y * width) + x;
          if (!b)
          {
            if (begin[i] == argb) //in segment
            {
              pxlRunX.Add(i);
              b = true;
            }
          }
          else if (begin[i] != argb) //not in segment         
          {
            pxlRunX.Add(i);
            b = false;
          }
        }
        // A run still open at the end of a row is closed just past the row's last pixel, so that
        // last pixel is included in the run.
        if (b)
        {
          pxlRunX.Add(i + 1);
          b = false;
        }
      }
      bmp.UnlockBits(bmpData);
      return pxlRunX.ToArray();
    }

    /// <summary>
    /// Each contour becomes one polygon; its corner offsets are converted back to coordinates
    /// centered on the map.
    /// </summary>
    static GraphicsPath PathFromRunX(Size size, int[] pxlRun)
    {
      List<List<int>> nodes = NodeContoursFromRunX(size, pxlRun);
      GraphicsPath path = new GraphicsPath();
      foreach (List<int> contour in nodes)
      {
        PointF[] points = new PointF[contour.Count];
        for (int i = 0; i < contour.Count; i++)
          points[i] = new PointF(((contour[i] % size.Width) - (size.Width / 2)), ((contour[i] / size.Width) - (size.Height / 2)));
        path.AddPolygon(points);
      }
      return path;
    }

    /// <summary>
    /// Traces the outlines of the runs as lists of pixel-corner offsets. Runs of the current row
    /// (roi) are merged with the previous row's runs moved down one row (keys); even indexes are
    /// left edges and odd indexes are right edges. Left edges are prepended and right edges
    /// appended, so a contour is found by its first or last point sitting one row above the edge
    /// being placed. A new run with nothing above starts a contour along its top edge. Where runs
    /// above end, their bottom edge is traced and the outline is closed or grafted.
    /// </summary>
    static List<List<int>> NodeContoursFromRunX(Size mapSize, int[] pxlRun)
    {
      int widthPxls = mapSize.Width;
      List<List<int>> nodes = new List<List<int>>();
      if (pxlRun == null || pxlRun.Length < 2)
        return nodes;
      List<int> contour = null;
      List<int> keys = new List<int>();
      List<int> roi = new List<int>();
      int keyIndex = 0, roiIndex = 0;
      int prevY = (pxlRun[0] / widthPxls);
      int j, y;
      bool done;
      // One extra pass, with i equal to the length and y one past the last row, flushes the runs
      // of the final row.
      for (int i = 0; i <= pxlRun.Length; )
      {
        if (i == pxlRun.Length)
        {
          i++;
          y = prevY + 1;
        }
        else
        {
          y = (pxlRun[i] / widthPxls);
          // Runs of one row are only collected here; when the row changes, i is not advanced, so
          // after merging, the same run is read again as the first run of the next row.
          if (y == prevY)
          {
            roi.Add(pxlRun[i++]);
            roi.Add(pxlRun[i++]);
            continue;
          }
        }
        while (keyIndex < keys.Count && roiIndex < roi.Count)
        {
          if (((keyIndex ^ roiIndex) & 1) != 0) //ill match both edges so this shouldn't ever happen
          {
            if (roi[roiIndex] < keys[keyIndex])
              roiIndex++;
            else if (roi[roiIndex] > keys[keyIndex])
              keyIndex++;
            else if ((keyIndex & 1) == 0)
              roiIndex++;
            else
              keyIndex++;
            continue;
          }
          else if ((keyIndex & 1) == 0 && (roiIndex & 1) == 0)
          {//left edge
            // The left edge above lies left of the new start: the contour whose head is the corner
            // one row up is extended rightward until the new start is passed. If it runs past the
            // end of the run above instead, that run has no continuation in this row.
            if (keys[keyIndex] < roi[roiIndex])
            {
              j = keys[keyIndex++];
              for (int n = 0; n < nodes.Count; n++)
              {
                if (nodes[n][0] == j - widthPxls)
                {
                  contour = nodes[n];
                  break;
                }
              }
              done = false;
              do
              {
                contour.Insert(0, j++);
                if ((j > roi[roiIndex]) && (j <= keys[keyIndex]))
                {
                  done = true;
                  break;
                }
              } while (keyIndex >= keys.Count || j <= keys[keyIndex]);
              if (!done && contour[contour.Count - 1] != j - widthPxls - 1) //if the contour is not closed
              {
                for (int n = 0; n < nodes.Count; n++) // graft contours if gap is exactly one node
                {
                  if (nodes[n][nodes[n].Count - 1] == j - widthPxls - 1)
                  {
                    nodes[n].AddRange(contour);
                    nodes.Remove(contour);
                    break;
                  }
                }
              }
            }
            else
            { // its left edge from ROI
              // The new left edge lies left of the one above: a fresh contour steps from the new
              // start toward the edge above and is joined to the front of the contour above. If
              // the new run ends first, the piece is kept as its own contour.
              j = roi[roiIndex++];
              contour = new List<int>();
              done = false;
              do
              {
                contour.Add(j++);
                if ((roiIndex < roi.Count) && (j > roi[roiIndex])) //node
                {
                  nodes.Add(contour);
                  done = true;
                  break;
                }
              } while (j <= keys[keyIndex]);
              if (!done)
              {
                for (int n = 0; n < nodes.Count; n++)
                {
                  if (nodes[n][0] == j - widthPxls - 1)
                  {
                    for (int k = 0; k < contour.Count; k++)
                      nodes[n].Insert(k, contour[k]);
                    break;
                  }
                }
              }
            }
          }
          else if (keys[keyIndex] < roi[roiIndex])
          { //its a right side edge
            j = keys[keyIndex++];
            for (int n = 0; n < nodes.Count; n++)
            {
              if (nodes[n][nodes[n].Count - 1] == j - widthPxls)
              {
                contour = nodes[n];
                break;
              }
            }
            done = false;
            do
            {
              contour.Add(j++);
              if (j > roi[roiIndex])
              {
                done = true;
                break;
              }
            } while (keyIndex >= keys.Count || j <= keys[keyIndex]);
            if (!done && contour[0] != j - widthPxls - 1) //if the contour is not closed
            {
              for (int n = 0; n < nodes.Count; n++) // graft contours if gap is exactly one node
              {
                if (nodes[n][0] == j - widthPxls - 1)
                {
                  contour.AddRange(nodes[n]);
                  nodes.RemoveAt(n);
                  break;
                }
              }
            }
          }
          else
          {//its a right edge from ROI
            // The right edge above lies right of the new end: the bottom of the run above is
            // traced leftward into a fresh contour, which is appended to the contour ending one
            // row up. If the next new run starts first, the piece is kept as its own contour.
            contour = new List<int>();
            j = roi[roiIndex++];
            done = false;
            do
            {
              contour.Insert(0, j++);
              if (j > keys[keyIndex])
              {
                for (int n = 0; n < nodes.Count; n++)
                {
                  if (nodes[n][nodes[n].Count - 1] == j - widthPxls - 1)
                  {
                    nodes[n].AddRange(contour);
                    break;
                  }
                }
                done = true;
                break;
              }
            } while (roiIndex >= roi.Count || j <= roi[roiIndex]);
            if (!done)
              nodes.Add(contour);
          }
        }
        // Runs above with nothing left in this row end here: the bottom edge of each is prepended
        // to its contour, and the outline is closed or grafted.
        if (keyIndex < keys.Count)
        {
          while (keyIndex < keys.Count)
          {
            if ((keyIndex & 1) == 0) //graft contour
            {
              j = keys[keyIndex++];
              for (int n = 0; n < nodes.Count; n++)
              {
                if (nodes[n][0] == j - widthPxls)
                {
                  contour = nodes[n];
                  break;
                }
              }
              while (j <= keys[keyIndex]) contour.Insert(0, j++);
              if (contour[contour.Count - 1] != j - widthPxls - 1) //if the contour is not closed
              {
                for (int n = 0; n < nodes.Count; n++) // graft contours if gap is exactly one node
                {
                  if (nodes[n][nodes[n].Count - 1] == j - widthPxls - 1)
                  {
                    nodes[n].AddRange(contour);
                    nodes.Remove(contour);
                    break;
                  }
                }
              }
            }
            keyIndex++;
          }
        }
        // New runs with nothing above start contours along their top edge; the end offset is
        // included because these points are corners.
        while (roiIndex < roi.Count) // assumes bmp row scan is left to right
        {
          if ((roiIndex & 1) == 0)
          {
            contour = new List<int>();
            j = roi[roiIndex++];
            while (j <= roi[roiIndex])
              contour.Add(j++);
            nodes.Add(contour);
          }
          roiIndex++;
        }
        keys.Clear();
        // This row's runs, moved down one row, become the keys for the next row.
        foreach (int key in roi) keys.Add(key + widthPxls);
        // A skipped row means nothing lies below the previous runs, so their bottoms are closed
        // now and the keys are dropped.
        if (y > (prevY + 1))
        {
          for (roiIndex = 0; roiIndex < keys.Count; roiIndex++)
          {
            if ((roiIndex & 1) == 0)
            {
              j = keys[roiIndex++];
              for (int n = 0; n < nodes.Count; n++)
              {
                if (nodes[n][0] == j - widthPxls)
                {
                  contour = nodes[n];
                  break;
                }
              }
              while (j <= keys[roiIndex]) contour.Insert(0, j++);
              if (contour[contour.Count - 1] != j - widthPxls - 1) //if the contour is not closed
              {
                for (int n = 0; n < nodes.Count; n++) // graft contours if gap is exactly one node
                {
                  if (nodes[n][nodes[n].Count - 1] == j - widthPxls - 1)
                  {
                    nodes[n].AddRange(contour);
                    nodes.Remove(contour);
                    break;
                  }
                }
              }
            }
          }
          keys.Clear();
        }
        prevY = y;
        roi.Clear();
        keyIndex = roiIndex = 0;
      }
      // Closes the bottom of the last row, since the final flush left its runs as keys.
      for (keyIndex = 0; keyIndex < keys.Count; keyIndex++)
      {
        if ((keyIndex & 1) == 0) //graft contour
        {
          j = keys[keyIndex++];
          for (int n = 0; n < nodes.Count; n++)
          {
            if (nodes[n][0] == j - widthPxls)
            {
              contour = nodes[n];
              break;
            }
          }
          while (j <= keys[keyIndex]) contour.Insert(0, j++);
          if (contour[contour.Count - 1] != j - widthPxls - 1) //if the contour is not closed
          {
            for (int n = 0; n < nodes.Count; n++) // graft contours if gap is exactly one node
            {
              if (nodes[n][nodes[n].Count - 1] == j - widthPxls - 1)
              {
                nodes[n].AddRange(contour);
                nodes.Remove(contour);
                break;
              }
            }
          }
        }
      }
      return nodes;
    }

    /// <summary>
    /// Reports whether disp lies inside one of the ascending runs, stopping at the first run that
    /// starts after it. Example with runs 4–8 and 12–15: 6 gives true, while 9 and 15 give false.
    /// </summary>
    static bool Contains(int[] runX, int disp)
    {
      int i, val;
      i = val = 0;
      while (i < runX.Length)
      {
        val = runX[i++];
        if (disp < val) return false;
        val = runX[i++];
        if (disp < val) return true;
      }
      return false;
    }

    /// <summary>
    /// Walks every pixel of roi's runs and opens a run where map has any bit of flagMask set. The
    /// run closes where those bits clear or where roi's run ends, so results never cross roi's
    /// runs. map is indexed by the same offsets and must cover all of them.
    /// </summary>
    static int[] RunXFromFlag(int[] map, int flagMask, ImageRoi roi)
    {
      List<int> flagRunX = new List<int>();
      bool inSegment = false;
      int[] runX = roi.RunX;
      int i, disp;
      int rowEnd = 0;
      for (i = 0; i < runX.Length; )
      {
        disp = runX[i++];
        rowEnd = runX[i++];
        for (; disp < rowEnd; disp++)
        {
          if (inSegment && ((map[disp] & flagMask) == 0))
          { //no match but we're in an inset so exit the inset
            flagRunX.Add(disp);
            inSegment = false;
          }
          if (!inSegment && ((map[disp] & flagMask) != 0))
          { // enter an inset
            flagRunX.Add(disp);
            inSegment = true;
          }
        }
        if (inSegment) //exit inset at path edge
        {
          flagRunX.Add(rowEnd);
          inSegment = false;
        }
      }
      return flagRunX.ToArray();
    }

    /// <summary>
    /// Turns horizontal runs into vertical runs. Each row is compared with the previous row moved
    /// down one row, and every offset covered by exactly one of the two is recorded; these are the
    /// pixels where membership changes going down a column. Sorting by column and then by offset
    /// makes each column's changes alternate between start and end. Example on a 10-wide map with
    /// runs 2–5 on rows 0 and 1: the result is 2, 22, 3, 23, 4, 24, so each of columns 2 to 4
    /// covers rows 0 up to 2.
    /// </summary>
    static int[] RunYFromRunX(Size mapSize, int[] runX)
    {
      List<int> runY = new List<int>();
      if (runX.Length == 0) return runY.ToArray();

      int width = mapSize.Width;
      List<int> nKeys = new List<int>();
      List<int> roi = new List<int>();
      int disp;
      int y;
      int prevY = runX[0] / width;
      int keyIndex = 0, roiIndex = 0;
      bool hit;
      for (int i = 0; i <= runX.Length; )
      {
        if (i == runX.Length)
        {
          i++;
          y = prevY + 1;
        }
        else
        {
          y = runX[i] / width;
          if (y == prevY)
          {
            roi.Add(runX[i++]);
            roi.Add(runX[i++]);
            continue;
          }
        }
        // Walks the two edge lists in order. When both indexes point at the same kind of edge,
        // offsets are emitted from the smaller edge until the next edge of either list; equal
        // edges cancel.
        while (keyIndex < nKeys.Count && roiIndex < roi.Count)
        {
          if ((keyIndex & 1) == 0 && (roiIndex & 1) == 0)
          {
            if (nKeys[keyIndex] < roi[roiIndex])
            {
              disp = nKeys[keyIndex++];
              hit = false;
              do
              {
                runY.Add(disp++);
                if (disp == nKeys[keyIndex])
                {
                  keyIndex++;
                  hit = true;
                  break;
                }
              } while (disp != roi[roiIndex]);
              if (!hit) roiIndex++;
            }
            else if (nKeys[keyIndex] > roi[roiIndex])
            {
              disp = roi[roiIndex++];
              hit = false;
              do
              {
                runY.Add(disp++);
                if (disp == nKeys[keyIndex])
                {
                  keyIndex++;
                  hit = true;
                  break;
                }
              } while (disp != roi[roiIndex]);
              if (!hit) roiIndex++;
            }
            else
            {
              roiIndex++;
              keyIndex++;
            }
          }
          else if ((keyIndex & 1) == 1 && (roiIndex & 1) == 1)
          {
            if (nKeys[keyIndex] < roi[roiIndex])
            {
              disp = nKeys[keyIndex++];
              hit = false;
              do
              {
                runY.Add(disp++);
                if ((keyIndex < nKeys.Count) && (disp == nKeys[keyIndex]))
                {
                  keyIndex++;
                  hit = true;
                  break;
                }
              } while ((roiIndex >= roi.Count) || disp != roi[roiIndex]);
              if (!hit) roiIndex++;
            }
            else if (nKeys[keyIndex] > roi[roiIndex])
            {
              disp = roi[roiIndex++];
              hit = false;
              do
              {
                runY.Add(disp++);
                if ((keyIndex < nKeys.Count) && (disp == nKeys[keyIndex]))
                {
                  keyIndex++;
                  hit = true;
                  break;
                }
              } while ((roiIndex >= roi.Count) || disp != roi[roiIndex]);
              if (!hit) roiIndex++;
            }
            else
            {
              roiIndex++;
              keyIndex++;
            }
          }
          else if ((keyIndex & 1) == 0 && (roiIndex & 1) == 1)
          {
            if (nKeys[keyIndex] < roi[roiIndex])
              keyIndex++;
            else if (nKeys[keyIndex] < roi[roiIndex])
              roiIndex++;
            else
              roiIndex++;
          }
          else if ((keyIndex & 1) == 1 && (roiIndex & 1) == 0)
          {
            if (nKeys[keyIndex] < roi[roiIndex])
              keyIndex++;
            else if (nKeys[keyIndex] < roi[roiIndex])
              roiIndex++;
            else
              keyIndex++;
          }
        }
        // Runs above with no counterpart left are emitted whole, as are new runs with nothing
        // above in the next loop.
        while (keyIndex < nKeys.Count)
        {
          disp = nKeys[keyIndex++];
          while (disp < nKeys[keyIndex])
            runY.Add(disp++);
          keyIndex++;
        }
        while (roiIndex < roi.Count)
        {
          disp = roi[roiIndex++];
          while (disp < roi[roiIndex])
            runY.Add(disp++);
          roiIndex++;
        }
        nKeys.Clear();
        foreach (int key in roi) nKeys.Add(key + width);
        // After a skipped row the moved-down runs have no row to compare with, so they are emitted
        // whole at once.
        if (y > (prevY + 1))
        {
          for (keyIndex = 0; keyIndex < nKeys.Count; )
          {
            disp = nKeys[keyIndex++];
            while (disp < nKeys[keyIndex])
              runY.Add(disp++);
            keyIndex++;
          }
          nKeys.Clear();
        }
        prevY = y;
        roi.Clear();
        keyIndex = roiIndex = 0;
      }
      // Below the last row every covered column changes back, so the last row's moved-down runs
      // are emitted.
      for (keyIndex = 0; keyIndex < nKeys.Count; )
      {
        disp = nKeys[keyIndex++];
        while (disp < nKeys[keyIndex])
          runY.Add(disp++);
        keyIndex++;
      }
      // The comparer reads this static field, so it has to hold the map width before sorting.
      sortWidth = width;
      runY.Sort(LowXFirst);
      return runY.ToArray();
    }

    /// <summary>
    /// Shared by every call of RunYFromRunX.
    /// </summary>
    static int sortWidth;
    /// <summary>
    /// Orders offsets by column x, then by offset, which within one column means by row. Example
    /// with width 10: 22 sorts before 3 because column 2 comes before column 3.
    /// </summary>
    static int LowXFirst(int d0, int d1)
    {
      int x0 = d0 % sortWidth;
      int x1 = d1 % sortWidth;
      if (x0 != x1) return (x0 - x1);
      return (d0 - d1);
    }
  }
}
