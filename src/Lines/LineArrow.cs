/*
 * Draws a straight line between two points with V-shaped arrowheads at its ends, as a WPF Shape
 * whose outline comes from DefiningGeometry. Each request for that geometry clears one reused
 * PathGeometry, re-adds the shaft figure from StartPoint to EndPoint, and then calls
 * CalculateArrowHeads to append one or two arrowhead figures. Caps selects whether only the end or
 * both ends get a head. The arrowhead size, opening angle and closed or open outline come from the
 * dependency properties, and each of them is flagged AffectsMeasure so a change invalidates
 * layout.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace LineWithArrows
{
    public class LineArrow : Shape
    {
        #region Fields
        /// <summary>
        /// Length of each arrowhead wing, in the same units as the points. It scales the normalized
        /// shaft direction, so it does not depend on how long the line is.
        /// </summary>
        public static readonly DependencyProperty ArrowLengthProperty =
            DependencyProperty.Register("ArrowLength", typeof(Double), typeof(LineArrow), new FrameworkPropertyMetadata(10.00, FrameworkPropertyMetadataOptions.AffectsMeasure));

        /// <summary>
        /// Full opening angle between the two wings, in degrees, because Matrix.Rotate takes
        /// degrees; each wing sits at half this angle from the shaft.
        /// </summary>
        public static readonly DependencyProperty ArrowAngleProperty =
            DependencyProperty.Register("ArrowAngle", typeof(Double), typeof(LineArrow), new FrameworkPropertyMetadata(30.00, FrameworkPropertyMetadataOptions.AffectsMeasure));

        /// <summary>
        /// When true, each arrowhead figure is closed into a triangle and filled; otherwise it
        /// stays an open V polyline.
        /// </summary>
        public static readonly DependencyProperty IsArrowClosedProperty =
            DependencyProperty.Register("IsArrowClosed", typeof(Boolean), typeof(LineArrow), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty CapsProperty =
            DependencyProperty.Register("Caps", typeof(ArrowEnds), typeof(LineArrow), new FrameworkPropertyMetadata(ArrowEnds.Both, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty StartPointProperty =
            DependencyProperty.Register("StartPoint", typeof(Point), typeof(LineArrow), new FrameworkPropertyMetadata(new Point(0, 0), FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty EndPointProperty =
            DependencyProperty.Register("EndPoint", typeof(Point), typeof(LineArrow), new FrameworkPropertyMetadata(new Point(0, 0), FrameworkPropertyMetadataOptions.AffectsMeasure));
        #endregion

        #region Private Members
        /// <summary>
        /// These three objects are created once and reused on every geometry request. That is why
        /// DefiningGeometry must clear their collections before adding to them again.
        /// </summary>
        PathGeometry pathGeometry;
        PathFigure pathFigure;
        LineSegment lineSegment;
        #endregion

        #region Ctor
        /// <summary>
        /// Sets Caps as a local value, so both ends get heads unless a caller changes it.
        /// </summary>
        public LineArrow()
        {
            pathGeometry = new PathGeometry();
            pathFigure = new PathFigure();
            lineSegment = new LineSegment();
            Caps = ArrowEnds.Both;
        }
        #endregion

        #region Properties
        public Double ArrowLength
        {
            get { return (Double)GetValue(ArrowLengthProperty); }
            set { SetValue(ArrowLengthProperty, value); }
        }

        public Double ArrowAngle
        {
            get { return (Double)GetValue(ArrowAngleProperty); }
            set { SetValue(ArrowAngleProperty, value); }
        }

        public Boolean IsArrowClosed
        {
            get { return (Boolean)GetValue(IsArrowClosedProperty); }
            set { SetValue(IsArrowClosedProperty, value); }
        }

        public ArrowEnds Caps
        {
            get { return (ArrowEnds)GetValue(CapsProperty); }
            set { SetValue(CapsProperty, value); }
        }

        public Point StartPoint
        {
            get { return (Point)GetValue(StartPointProperty); }
            set { SetValue(StartPointProperty, value); }
        }

        public Point EndPoint
        {
            get { return (Point)GetValue(EndPointProperty); }
            set { SetValue(EndPointProperty, value); }
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                //Compute Arrow
                pathGeometry.Figures.Clear();
                // Clearing the segments first keeps lineSegment from being added twice on repeated
                // requests; the Figures.Clear above likewise drops the previous arrowhead figures.
                pathFigure.Segments.Clear();
                pathGeometry.Figures.Add(pathFigure);
                pathFigure.Segments.Add(lineSegment);
                lineSegment.Point = EndPoint;
                pathFigure.StartPoint = StartPoint;
                // Must run after the shaft points are set, because the arrowheads read their tip
                // and direction from pathFigure and lineSegment.
                CalculateArrowHeads();
                return pathGeometry;
            }
        }

        #endregion

        #region Arrow Calculation
        /// <summary>
        /// Any Caps value other than End takes the else branch, which draws heads at both ends.
        /// </summary>
        void CalculateArrowHeads()
        {
            if (Caps == ArrowEnds.End)
            {
                #region End Arrow Calculation
                Matrix m = new Matrix();
                //Arrow vector is reverse of line vector
                Vector arrowVector = pathFigure.StartPoint - lineSegment.Point;
                // A zero-length line is not normalized, which avoids dividing by zero; the vector
                // stays zero, so both wings collapse onto the tip.
                if (arrowVector.Length > 0)
                {
                    arrowVector.Normalize();
                }
                arrowVector = arrowVector * ArrowLength;
                PathFigure arrow = new PathFigure();
                PolyLineSegment plSeg = new PolyLineSegment();

                //Calculate first Arrow segment
                m.Rotate(ArrowAngle / 2);
                arrow.StartPoint = lineSegment.Point + (arrowVector * m);
                plSeg.Points.Add(lineSegment.Point);

                //Calculate second Arrow segment
                m.Rotate(-ArrowAngle);
                plSeg.Points.Add(lineSegment.Point + (arrowVector * m));

                //Draw arrow
                arrow.Segments.Add(plSeg);

                // Closing joins the second wing back to the first, and filling paints the
                // resulting triangle.
                if (IsArrowClosed)
                {
                    arrow.IsClosed = true;
                    arrow.IsFilled = true;
                }
                pathGeometry.Figures.Add(arrow);
                #endregion
            }
            else
            {
                #region Begin Arrow Calculation
                Matrix m = new Matrix();
                //Arrow vector is similar to line vector
                Vector arrowVector = lineSegment.Point - pathFigure.StartPoint;
                if (arrowVector.Length > 0)
                {
                    arrowVector.Normalize();
                }
                arrowVector = arrowVector * ArrowLength;
                PathFigure arrow = new PathFigure();
                PolyLineSegment plSeg = new PolyLineSegment();

                //Calculate first Arrow segment
                m.Rotate(ArrowAngle / 2);
                arrow.StartPoint = pathFigure.StartPoint + (arrowVector * m);
                plSeg.Points.Add(pathFigure.StartPoint);

                //Calculate second Arrow segment
                m.Rotate(-ArrowAngle);
                plSeg.Points.Add(pathFigure.StartPoint + (arrowVector * m));

                //Draw arrow
                arrow.Segments.Add(plSeg);

                if (IsArrowClosed)
                {
                    arrow.IsClosed = true;
                    arrow.IsFilled = true;
                }
                pathGeometry.Figures.Add(arrow);
                #endregion

                #region End Arrow Calculation
                // A fresh identity matrix is needed here, because m still holds the net rotation
                // left over from the start arrow.
                m = new Matrix();
                //Arrow vector is reverse of line vector
                arrowVector = pathFigure.StartPoint - lineSegment.Point;
                if (arrowVector.Length > 0)
                {
                    arrowVector.Normalize();
                }
                arrowVector = arrowVector * ArrowLength;
                arrow = new PathFigure();
                plSeg = new PolyLineSegment();

                //Calculate first Arrow segment
                m.Rotate(ArrowAngle / 2);
                arrow.StartPoint = lineSegment.Point + (arrowVector * m);
                plSeg.Points.Add(lineSegment.Point);

                //Calculate second Arrow segment
                m.Rotate(-ArrowAngle);
                plSeg.Points.Add(lineSegment.Point + (arrowVector * m));

                //Draw arrow
                arrow.Segments.Add(plSeg);

                if (IsArrowClosed)
                {
                    arrow.IsClosed = true;
                    arrow.IsFilled = true;
                }
                pathGeometry.Figures.Add(arrow);
                #endregion
            }
        }
        #endregion

        #region ArrowEnd Enumaration
        /// <summary>
        /// End draws only the arrowhead at EndPoint. Both draws arrowheads at StartPoint and at
        /// EndPoint.
        /// </summary>
        public enum ArrowEnds
        {
            End,
            Both
        }
        #endregion
    }
}
