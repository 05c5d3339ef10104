/*
 * Packs image slices into a bounding box. Each slice is placed at the first free corner, a
 * candidate top-left point, that keeps it inside the box without overlapping a slice already
 * placed. The list constructor places the slices in their given order. If any slice fails, width
 * and height both become zero. Otherwise the box shrinks to the farthest stop point reached by the
 * placed slices. After each placement, putIn adds the corners to the right of and below the new
 * slice and removes the corner it used, and sortCorners then prunes and orders the list so the
 * leftmost corners are tried first.
 */
using System;
using System.Collections.Generic;

namespace BiSkinCreator.PackingRect
{
	public class PackingRect {
		private int mWidth;
		private int mHeight;
		/// <summary>
		/// Slices placed so far, in placement order; putIn and the overlap checks read only this
		/// list.
		/// </summary>
		public List<ImgSliceInfo> pngs = new List<ImgSliceInfo>();
		/// <summary>
		/// The input slices given to the list constructor, which may hold slices that were never
		/// placed.
		/// </summary>
		public List<ImgSliceInfo> mPngs;

		/// <summary>
		/// Candidate top-left points for the next slice, kept in ascending x order by sortCorners.
		/// </summary>
		public List<Corner> corners = new List<Corner>();

		/// <summary>
		/// With only a height, the width is int.MaxValue, so the width is in effect unbounded.
		/// </summary>
		public PackingRect(int height) {
			mHeight = height;
			mWidth = int.MaxValue;
		}

		public PackingRect(int width, int height) {
			mHeight = height;
			mWidth = width;
		}

		public PackingRect(int width, int height, List<ImgSliceInfo> prs) {
			mWidth = width;
			mHeight = height;
			mPngs = prs;

			bool allPlaced = true;
			// Placement stops at the first slice that does not fit; the slices after it are not
			// tried.
			for (int i = 0; i < mPngs.Count && allPlaced; i++) {
				ImgSliceInfo png = mPngs[i];
				allPlaced = putIn(png);
			}
			
			//找出最小长，宽
			if (!allPlaced) {
				// A zero width and height give an area of 0, which marks a failed packing.
				mWidth = 0;
				mHeight = 0;
				return;
			}

			// The final size is the largest x and largest y among the stop points of the placed
			// slices. Example: slices ending at (10, 20) and (30, 25) give 30 by 25.
			int minWidth = 0, minHeight = 0;
			for (int i = 0; i < pngs.Count; i++) {
				ImgSliceInfo png = pngs[i];
				minWidth = (minWidth < png.rect.getStopP().getX()) ?
					png.rect.getStopP().getX() : minWidth;
				minHeight = (minHeight < png.rect.getStopP().getY()) ?
					png.rect.getStopP().getY() : minHeight;
			}

			mWidth = minWidth;
			mHeight = minHeight;
		}

		/// <summary>
		/// The area is the product of the current width and height, so it reflects any shrinking
		/// done by the list constructor.
		/// </summary>
		public int getArea() {
			return mWidth * mHeight;
		}

		public int getWidth() {
			return mWidth;
		}

		public void setWidth(int width) {
			mWidth = width;
		}

		public int getHeight() {
			return mHeight;
		}

		public void setHeight(int height) {
			mHeight = height;
		}

		/// <summary>
		/// Returns true and sets the slice's start point if it was placed, false if no corner
		/// accepts it; on failure the slice is not added to pngs.
		/// </summary>
		private bool putIn(ImgSliceInfo png) {
			//第一个图片
			if (pngs.Count == 0) {
				// It too must fit inside the box.
				if (png.rect.getWidth() > mWidth || png.rect.getHeight() > mHeight) {
					return false;
				}
				pngs.Add(png);
				// The start point is set before the stop point is read below, so the new corners
				// are derived from the slice's final position at the origin.
				png.rect.setStartP(new Point(0, 0));

				// The corner below the first slice is added only if the slice is shorter than the
				// box, and the corner to its right only if it is narrower; a slice that fills the
				// box leaves no corners.
				if (png.rect.getHeight() < mHeight) {
					System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0,
						png.rect.getStopP().getY(), mWidth, mHeight);
					Corner corner = new Corner(new Point(0, png.rect.getHeight()),
						rect);
					corners.Add(corner);
				}

				if (png.rect.getWidth() < mWidth) {
					System.Drawing.Rectangle rect = new System.Drawing.Rectangle(
						png.rect.getStopP().getX(), 0, mWidth, mHeight);
					Corner corner = new Corner(new Point(png.rect.getWidth(), 0),
						rect);
					corners.Add(corner);
				}

				return true;
			} else {
				//放入某一个棱角中
				for (int index = 0; index < corners.Count; index++) {
					// Corners are tried in list order, which sortCorners keeps leftmost first, so
					// the leftmost corner that fits wins.
					Corner corner = corners[index];
					int cornerX = corner.getPoint().getX();
					int cornerY = corner.getPoint().getY();
					System.Drawing.Rectangle cornerRect = corner.getRect();
					Point startPoint = corner.getPoint();
					int rightX = cornerRect.Right;
					int bottonY = cornerRect.Bottom;
					// The slice must end inside the box before the overlap test runs. The test
					// uses the rectangle from p1 to p4, the slice's area at this corner.
					if (cornerX + png.rect.getWidth() <= mWidth
						&& cornerY + png.rect.getHeight() <= mHeight) {
						Point p1 = startPoint; //  p1  p2
						Point p2 = new Point(startPoint.getX() + png.rect.getWidth(),  startPoint.getY());
						Point p3 = new Point(startPoint.getX(), startPoint.getY() + png.rect.getHeight());
                        Point p4 = new Point(startPoint.getX() + png.rect.getWidth(), startPoint.getY() + png.rect.getHeight());

						Point p5 = new Point(startPoint.getX() + png.rect.getWidth() / 2, startPoint.getY() + png.rect.getHeight() / 2);    // p3 p4

						// 放得下，插入相邻的两个角落
                        if (!isCross(p1, p4))
                        {
							// The right-hand corner is inserted at index+1 first, and the lower
							// corner is then inserted at index+1 ahead of it; sortCorners reorders
							// both afterwards.
							if (cornerX + png.rect.getWidth() < rightX) {
								corners.Insert(index+1, new Corner(new Point(cornerX + png.rect.getWidth(), cornerY),
                                new System.Drawing.Rectangle(cornerX + png.rect.getWidth(), cornerY, mWidth, mHeight)));
							}
							if (cornerY + png.rect.getHeight() < bottonY) {
								corners.Insert(index+1, new Corner(new Point(cornerX, cornerY + png.rect.getHeight()),
                                new System.Drawing.Rectangle(cornerX, cornerY + png.rect.getHeight(), mWidth, mHeight)));
							}

							// The used corner is removed by reference, so index no longer points
							// at it, and the loop returns right after.
							corners.Remove(corner);
							sortCorners();

							// The slice takes the corner's point only after isCross has checked it
							// against the earlier slices, and is then added to pngs.
							png.rect.setStartP(corner.getPoint());
							pngs.Add(png);
							return true;
						}
					}
				}//for
			}//else
			return false;
		}

		//查找一个点是否在已有的图像矩形里
		private bool contains(Point p) {
			// Checks the slices from the most recently placed backwards and stops at the first one
			// that contains the point.
			for (int i = pngs.Count - 1; i >= 0; i--) {
				PngRect rect = pngs[i].rect;
				if (rect.contains(p)) {
					return true;
				}
			}

			return false;
		}

		//查找一条线，是否有图像矩形与这条线存在交集
		private bool contains(Point start, Point stop, bool isHorizontal) {
			// isHorizontal chooses which coordinate varies; the other stays fixed at the start
			// point's value.
			int startP, stopP, oppositeP;
			if (isHorizontal) {
				startP = start.getX();
				stopP = stop.getX();
				oppositeP = start.getY();
			} else {
				startP = start.getY();
				stopP = stop.getY();
				oppositeP = start.getX();
			}

			for (int i = pngs.Count-1; i >= 0; i--) {
				PngRect rect = pngs[i].rect;
				// Every integer point from start to stop, both ends included, is tested against
				// each slice, so the cost grows with both the line length and the number of
				// slices.
				for (int j = startP; j <= stopP; j++) {
					Point p;
					if(isHorizontal) {
						p = new Point(j, oppositeP);
					} else {
						p = new Point(oppositeP, j);
					}

					if (rect.contains(p)) {
						return true;
					}
				}
			}

			return false;
		}

        /// <summary>
        /// Clips the rectangle from startP to stopP against each placed slice.
        /// </summary>
        private bool isCross(Point startP, Point stopP)
        {
            for (int i = pngs.Count - 1; i >= 0; i--)
            {
                PngRect rect = pngs[i].rect;
                int xMin = Math.Max(startP.getX(), rect.getStartP().getX());
                int xMax = Math.Min(stopP.getX(), rect.getStopP().getX());
                int yMin = Math.Max(startP.getY(), rect.getStartP().getY());
                int yMax = Math.Min(stopP.getY(), rect.getStopP().getY());
                // The comparison is strict, so rectangles that only share an edge do not count.
                // Example: (0,20)-(30,25) against (0,0)-(10,20) gives yMin = yMax = 20, which is
                // not an overlap.
                if (xMin < xMax && yMin < yMax)
                {
                    return true;
                }
            }

            return false;
        }

		//1.去掉被包含的点
		//2.按点从左小到大排列
		private void sortCorners() {
			//1
            for (int i = 0; i < corners.Count - 1; i++) {
				Corner src = corners[i];
				for (int j = i + 1; j < corners.Count; j++) {
					Corner dst = corners[j];

					// After a removal the indexes step back, so no corner is skipped and a
					// removed src stops comparing.
					if (src.getPoint().getX() == dst.getPoint().getX()) {
						// Of two corners with the same x, the one with the smaller y is kept. When
						// both points are equal, src is removed.
						if (src.getPoint().getY() < dst.getPoint().getY()) {
							corners.Remove(dst);
							j--;
							continue;
						} else {
							corners.Remove(src);
							i--;
							break;
						}
					}

					// Reached only when the x values differ. Of two corners with the same y, the
					// one with the smaller x is kept; for example, (10,5) and (30,5) leave (10,5).
					if (src.getPoint().getY() == dst.getPoint().getY()) {
						if (src.getPoint().getX() < dst.getPoint().getX()) {
							corners.Remove(dst);
							j--;
						} else {
							corners.Remove(src);
							i--;
							break;
						}
					}
				}
			}//for

			//2
            for (int i = 0; i < corners.Count - 1; i++) {
				// A selection sort on x alone, which leaves at most one corner at each x after the
				// pruning above.
				Corner src = corners[i];
				int currXMin = src.getPoint().getX();
				int currMinIndex = i;
                for (int j = i + 1; j < corners.Count; j++) {
					Corner dst = corners[j];
					int xMin = dst.getPoint().getX();
					// The strict comparison keeps the first corner found with the smallest x.
					if (currXMin > xMin) {
						currXMin = xMin;
						currMinIndex = j;
					}
				}//for (int j = i+1; j<corners.Count; j++)
				if (currMinIndex != i) {
					corners[i] = corners[currMinIndex];
					corners[currMinIndex] = src;
				}
			}//for (int i = 0; i<corners.Count-1; i++)
		}
	}//PackingRect
}
