using VALRAFEN.Module;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALRAFEN.Info.RecipeInfo
{
    /// <summary>
    /// Scan Coord 구조체.
    /// </summary>
    public struct Coord
    {
        /// <summary>
        /// In ProcessList, each scan line is a JUMP point followed by a MARK point at the same X. X
        /// is the line position and Y is the end point along the line.
        /// </summary>
        public ScanMode ScanMode { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        /// <summary>
        /// Mode, X, Y Coord 값 설정 생성자.
        /// </summary>
        /// <param name="scanMode"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public Coord(ScanMode scanMode, double x, double y)
        {
            this.ScanMode = scanMode;                           // Scan Mode 설정
            this.X = x;                                         // X 값 설정
            this.Y = y;                                         // Y 값 설정
        }
    }

    /// <summary>
    /// Scanner Process 정보 관리 클래스.
    /// </summary>
    public class ProcessInfo
    {
        /// <summary>
        /// Process 영역의 값 ( mm ).
        /// </summary>
        public double Radius { get; set; }
        /// <summary>
        /// Wafer 중심에서 Primary 까지의 거리 ( mm ).
        /// </summary>
        public double DistanceFromCenterToPrimaryFlat { get; set; }
        /// <summary>
        /// Edge 둥근 부분 기준.
        /// </summary>
        public double EdgeRound { get; set; }
        /// <summary>
        /// Process 할 영역의 x 시작 점 좌표.
        /// </summary>
        public float StartX { get; set; }
        /// <summary>
        /// Process 할 영역의 y 시작 점 좌표.
        /// </summary>
        public float StartY { get; set; }
        /// <summary>
        /// Process 할 영역의 세로 값.
        /// </summary>
        public float Width { get; set; }
        /// <summary>
        /// Process 할 영역의 가로 값.
        /// </summary>
        public float Height { get; set; }
        /// <summary>
        /// Process 하기 시작하는 시작 x 좌표 위치.
        /// </summary>
        public float ProcessStartX { get; set; }
        /// <summary>
        /// Process 하기 시작하는 시작 y 좌표 위치.
        /// </summary>
        public float ProcessStartY { get; set; }
        /// <summary>
        /// Process 가 끝나는 끝 x 좌표 위치.
        /// </summary>
        public float ProcessEndX { get; set; }
        /// <summary>
        /// Process 가 끝나는 끝 y 좌표 위치.
        /// </summary>
        public float ProcessEndY { get; set; }
        /// <summary>
        /// Processing Beam 의 Default 세로 길이 ( mm ).
        /// </summary>
        public float BeamWidth { get; set; }
        /// <summary>
        /// Processing Beam 의 Default 가로 길이 ( mm ).
        /// </summary>
        public float BeamHeight { get; set; }
        /// <summary>
        /// Processing Beam 의 가로 길이에서 겹치는 정도 ( mm ).
        /// </summary>
        public float BeamHeightOverlap { get; set; }
        /// <summary>
        /// Processing Beam 의 세로 길이에서 겹치는 정도 ( mm ).
        /// </summary>
        public float BeamWidthOverlap { get; set; }
        /// <summary>
        /// Scanner 가 Process 하는 동안 속도 ( mm/s ).
        /// </summary>
        public double ScannerProcessSpeed { get { return (this.BeamHeight - this.BeamHeightOverlap) * 1000.0F;} }
        /// <summary>
        /// Laser 의 Energy Power ( mJ )
        /// </summary>
        public double Energy { get; set; }
        /// <summary>
        /// Scanner 가 Process 할 수 있는 상태인지 정보.
        /// </summary>
        public bool IsProcessEnable { get; set; }
        /// <summary>
        /// Scanner 가 Process 할 길이.
        /// </summary>
        public double ProcessLength { get; set; }
        /// <summary>
        /// Scanner 가 Process 하는 동안 가속도에 소요되는 시간 (ms)
        /// </summary>
        public double AccTime { get; set; }
        /// <summary>
        /// Process 할 라인 리스트.
        /// </summary>
        public List<Coord> ProcessList { get; set; }
        /// <summary>
        /// 생성자.
        /// </summary>
        public ProcessInfo()
        {
            // The list must exist before SetProcessData runs below, because that call fills it.
            this.ProcessList = new List<Coord>();

            // The defaults give a 75 mm usable radius, with the flat 70 mm below the centre and a
            // zero-size area at the origin.
            this.Radius = 75;                                   // Radius Default Value 설정
            this.DistanceFromCenterToPrimaryFlat = 70;          // DistanceFromCenterToPrimaryFlat Default Value 설정
            this.EdgeRound = 0;                                 // EdgeRound Default Value 설정

            this.StartX = 0;
            this.StartY = 0;
            this.Height = 0;
            this.Width = 0;

            // Both overlaps keep their default of 0, so both scan pitches start at 0.1.
            this.BeamWidth = 0.1F;                              // Beam 세로 폭 기준값
            this.BeamHeight = 0.1F;                             // Beam 가로 폭 기준값

            this.AccTime = 100.0;                               // Acc Time Default Value 설정 (ms)

            // With these defaults the area is a single point at the centre. One zero-length line
            // is built, AccTime becomes 0 / 100 = 0, and ProcessLength becomes 0 + 0.2 + 0.1 =
            // 0.3. The list is then cleared below.
            this.SetProcessData();                              // ProcessInfo Data 설정
            this.ProcessList.Clear();                           // Clone, Xml 리딩 시 빈 영역의 Line 이 남지 않도록 초기화
        }

        /// <summary>
        /// Recipe 객체로 정보 설정해주는 함수
        /// </summary>
        /// <param name="recipe"></param>
        public void SetRecipeData(Recipe recipe)
        {
            // Only the geometry and beam size are copied. The overlaps, the area and the computed
            // points keep their old values until SetProcessData runs again.
            this.Radius = recipe.Radius;                        // 반지름 값 설정
            this.DistanceFromCenterToPrimaryFlat = recipe.DistanceFromCenterToPrimaryFlat;  // 중심에서 Primary Flat 까지의 거리 설정
            this.EdgeRound = recipe.EdgeRound;                  // Edge Round 기준 설정
            this.BeamWidth = recipe.BeamWidth;                  // Beam 세로 폭 설정
            this.BeamHeight = recipe.BeamHeight;                // Beam 가로 폭 설정
        }

        /// <summary>
        /// Process Info 정보 중 입력 정보에 따른 연산 정보 설정 함수.
        /// </summary>
        public void SetProcessData()
        {
            // Process 하는 Height ( 가로 ) 값이 Beam Height - Overlap 의 정수배 보다 더 길 경우 정수배로 설정
            float beamHeight = this.BeamHeight - this.BeamHeightOverlap;       // 실제 Scanner 가 진행하게 되는 Height ( 가로 ) Beam 크기
            // Format and parse use the same current culture, so this only rounds to four decimals.
            // For example, BeamHeight 0.1 with overlap 0.03 gives a pitch of 0.07.
            beamHeight = float.Parse(string.Format("{0:F4}", beamHeight));      // 소수점 4째 자리 이하 반올림

            // Height is rewritten to a whole number of pitches, so the stored value changes. With
            // pitch 0.1, a height of 1.04 leaves 0.04, not over half, and becomes 1.0, while 1.06
            // becomes 1.1. BeamHeight must exceed BeamHeightOverlap for the pitch to be positive.
            if (this.Height % beamHeight != 0)      // Height ( 가로 ) 값이 정수배인지 확인
            {
                int cutNum = (int)(this.Height / beamHeight);   // Beam Height ( 가로 ) 의 정수배 값
                if (this.Height % beamHeight > (beamHeight / 2.0F))   // 정수배 값이 나머지가 있을 경우 확인
                {
                    this.Height = (cutNum + 1) * beamHeight;    // 나머지가 절반보다 클 경우 올림한 정수배로 설정
                }
                else
                {
                    this.Height = cutNum * beamHeight;          // 나머지가 절반 이하일 경우 내림한 정수배로 설정
                }
            }

            // Wafer 가 Process 되어야 하는 Process Area 영역이 Wafer 에 포함되어 있는지 확인
            if (IsProcessingAreaContainWafer())            
            {
                // Process Area 영역이 Process 되어야 하는 Process Area 영역에 겹치는 Width 위치 구하기
                if (GetProcessStartEndCoords())
                {
                    // Process 영역 Line 생성
                    CreateProcessLines();
                }
            }
            else    // Process Area 영역이 Process 되어야 하는 Process Area 영역에 포함 되지 않았을 경우
            {
                // Only the end points and the list are reset. ProcessLength and AccTime keep their
                // earlier values.
                this.ProcessStartX = 0;                         // Process Start X 좌표 초기화
                this.ProcessStartY = 0;                         // Process Start Y 좌표 초기화
                this.ProcessEndX = 0;                           // Process End X 좌표 초기화
                this.ProcessEndY = 0;                           // Process End Y 좌표 초기화

                this.ProcessList.Clear();                       // ProcessList 초기화
            }
        }

        /// <summary>
        /// Wafer 가 Processing 하기 위해 Process 되어야 하는 Process Area 영역이 Wafer 에 포함되어 있는지 확인 함수.
        /// </summary>
        /// <returns></returns>
        private bool IsProcessingAreaContainWafer()
        {
            // Frame: the wafer centre is at (0,0) with y pointing up. StartX/StartY is the area's
            // top-left corner, and the area runs Width to the right and Height down. The usable
            // circle has radius Radius - EdgeRound, and the flat line lies at y =
            // -(DistanceFromCenterToPrimaryFlat - EdgeRound).
            bool bRet = true;

            // Wafer Center 에서 4분면 판단.
            double x1LeftTop = this.StartX;
            double y1LeftTop = this.StartY;
            double x2RightTop = x1LeftTop + this.Width;
            double y3LeftBottom = y1LeftTop - this.Height;

            // When the area crosses an axis, the wafer can lie between its corners, so a corner
            // test could miss it. Instead the area is grown by the usable radius on every side and
            // must then contain the centre.
            if ((x1LeftTop <= 0 && 0 <= x2RightTop) || (y3LeftBottom <= 0 && 0 <= y1LeftTop))
            {
                // Process Area 영역 확인
                double processRadius = this.Radius - this.EdgeRound;

                double x1 = x1LeftTop - processRadius;          // Process Length 시작 x 좌표
                double y1 = y1LeftTop + processRadius;          // Process Length 시작 y 좌표
                double x2 = x2RightTop + processRadius;         // Process Length 종료 x 좌표
                double y2 = y3LeftBottom - processRadius;       // Process Length 종료 y 좌표

                // Example with radius 75 and no edge round: the area x -10..10, y 80 down to 70
                // grows to x -85..85, y 155 down to -5. That holds (0,0), so the area counts as on
                // the wafer.
                if (x1 < 0 && 0 < x2 && y2 < 0 && 0 < y1)       // Process Length 영역에 Wafer 의 중심 좌표 (0,0) 이 포함되는지 확인
                {
                    // Process Area 영역이 Process 되어야 하는 Process Area 영역에 포함될 수 있는지 확인
                    if (y1LeftTop < -(this.DistanceFromCenterToPrimaryFlat - this.EdgeRound))   // Process Length 최대 시작점이 Process Area 영역 아래에 있을 경우
                    {
                        // An area whose top lies below the flat line has nothing to process. With
                        // flat 70 and edge 0, a top of -71 is rejected.
                        bRet = false;
                    }
                    else                                        // Process Length 최대 시작점이 Process Area 안에 있을 경우
                    {
                        bRet = true;
                    }
                }
                else
                {
                    bRet = false;
                }
            }
            else
            {
                // Process Area 영역 확인
                double x1 = this.StartX;                                // Process Length 시작 x 좌표
                double y1 = this.StartY;                                // Process Length 시작 y 좌표
                double x2 = x1 + this.Width;                            // Process Length 종료 x 좌표
                double y2 = y1 - this.Height;                           // Process Length 종료 y 좌표

                // An area in a single quadrant has its nearest point to the centre at a corner, so
                // testing the four corners is enough.
                if (IsCoordInWafer(x1, y1) || IsCoordInWafer(x2, y1) ||
                    IsCoordInWafer(x1, y2) || IsCoordInWafer(x2, y2))   // 1 or 2 or 3 or 4 사분면
                {
                    // Process Area 영역이 Process 되어야 하는 Process Area 영역에 포함될 수 있는지 확인
                    if (y1 < -(this.DistanceFromCenterToPrimaryFlat-this.EdgeRound))          // Process Length 최대 시작점이 Process Area 영역 아래에 있을 경우
                    {
                        bRet = false;
                    }
                    else                                            // Process Length 최대 시작점이 Process Area 안에 있을 경우
                    {
                        bRet = true;
                    }
                }
                else
                {
                    bRet = false;
                }
            }

            // Stored as a side effect. GetProcessStartEndCoords and CreateProcessLines both return
            // early while this is false.
            IsProcessEnable = bRet;

            return bRet;
        }

        /// <summary>
        /// Scanner 가 Process 하기 시작하는 Width 위치 구하기.
        /// </summary>
        /// <returns></returns>
        private bool GetProcessStartEndCoords()
        {
            // Process 할 필요가 없는 상태 일 경우
            if (!this.IsProcessEnable)                                          
            {
                return false;
            }

            // Process Area 영역 확인
            double processRadius = this.Radius - this.EdgeRound;

            double x1 = 0; 
            double y1 = 0;
            double x2 = 0;
            double y2 = 0;

            double x1LeftTop = this.StartX;                     // Process Length 시작 x 좌표
            double y1LeftTop = this.StartY;                     // Process Length 시작 y 좌표
            double x2RightTop = x1LeftTop + this.Width;         // Process Length 종료 x 좌표
            double y2LetBottom = y1LeftTop - this.Height;       // Process Length 종료 y 좌표

            x1 = 0;                                             // Process Start x 좌표
            y1 = 0;                                             // Process Start y 좌표
            x2 = 0;                                             // Process End x 좌표
            y2 = 0;                                             // Process End y 좌표

            // Takes the widest chord over the area's rows. That is the bottom row when the whole
            // area is above the x axis, the full diameter when the area spans y = 0, and the top
            // row when it is entirely below. Example: radius 75 with the bottom at y 20 gives a
            // half-chord of sqrt(75² - 20²) ≈ 72.28.
            if (y1LeftTop >= 0)                                  // Process Coord 의 y 위치가 1, 4 사분면 일 경우
            {
                if(y1LeftTop - this.Height > 0)                  // Process Coord 의 y - height 위치가 1 ,4 사분면 일 경우
                {
                    x1 = -System.Math.Sqrt(System.Math.Pow(processRadius, 2) - System.Math.Pow(y1LeftTop - this.Height, 2));
                }
                else
                {
                    x1 = -System.Math.Sqrt(System.Math.Pow(processRadius, 2));
                }
            }
            else                                                // Process Coord 의 y 위치가 2 or 3 사분면 일 경우
            {
                x1 = -System.Math.Sqrt(System.Math.Pow(processRadius, 2) - System.Math.Pow(y1LeftTop, 2));
            }

            // Both branches do the same thing: the start becomes the larger of the chord's left
            // end and the area's left edge.
            if (x1LeftTop < 0 && x1 < x1LeftTop)                // Wafer 중심보다 왼쪽 w, width 가 Wafer 요철 범위를 벗어나지 않는지 확인
            {
                x1 = x1LeftTop;                                 // Process Start x
            }
            else if (x1LeftTop >= 0 && x1 < x1LeftTop)          // Wafer 중심보다 오른쪽 h, width 가 Wafer 요철 범위를 벗어나지 않는지 확인
            {
                x1 = x1LeftTop;                                 // Process Start x
            }

            // The top is capped at the usable radius, the highest y on the circle.
            if (y1LeftTop > processRadius)                      // Process Coord 의 y 위치가 Wafer 요철를 벗어난 경우
            {
                y1 = processRadius;                             // Process Start y
            }
            else                                                // Process Coord 의 y 위치가 Wafer 요철 범위 내에 있는 경우
            {
                y1 = y1LeftTop;                                 // Process Start y
            }

            if (y1LeftTop >= 0)                                  // Process Coord 의 y 위치가 1, 4 사분면 일 경우
            {
                if(y1LeftTop - this.Height > 0)                  // height의 Process Coord 의 y - height 위치가 1, 2 사분면 일 경우
                {
                    x2 = System.Math.Sqrt(System.Math.Pow(processRadius, 2) - System.Math.Pow(y1LeftTop - this.Height, 2));
                }
                else
                {
                    x2 = System.Math.Sqrt(System.Math.Pow(processRadius, 2));
                }
            }
            else                                                // Process Coord 의 y 위치가 2 or 3 사분면 일 경우
            {
                x2 = System.Math.Sqrt(System.Math.Pow(processRadius, 2) - System.Math.Pow(y1LeftTop, 2));
            }

            // The end becomes the smaller of the chord's right end and the area's right edge. When
            // that edge lies beyond the usable radius, the chord end stays.
            if (x2RightTop <= processRadius && x2RightTop < x2) // Process Area 에서 w + width 가 Wafer 요철 범위를 벗어나지 않는지 확인
            {
                x2 = x2RightTop;                                // Process End x
            }

            // The bottom normally keeps the area's bottom edge. It moves to the radius only when
            // the whole area lies above the circle.
            if (y1LeftTop - this.Height >= processRadius)       // Process Coord 의 y 위치가 Wafer 요철를 벗어난 경우
            {
                y2 = processRadius;                             // Process End y
            }
            else                                                // Process Coord 의 y 위치가 Wafer 요철 범위 내에 있는 경우
            {
                y2 = y1LeftTop - this.Height;                   // Process End y
            }

            // A bottom below the flat line is moved up to it, snapped to a whole number of pitches
            // counted down from StartY. Example: with top 0, flat line -70 and pitch 0.3, 70 / 0.3
            // leaves 0.1, not over 0.15, so 233 pitches put the bottom at -69.9. A remainder over
            // half rounds up and can place the bottom one pitch past the flat line.
            if (y2 < -(this.DistanceFromCenterToPrimaryFlat - this.EdgeRound))          // Wafer 중심보다 Primary flat 쪽 height 가 Process Area 영역을 벗어나지 않는지 확인
            {
                double beamHeight = this.BeamHeight - this.BeamHeightOverlap;   // Height ( 가로 ) Process Beam 크기
                double temp = y1LeftTop + (this.DistanceFromCenterToPrimaryFlat - this.EdgeRound);
                int cutNum = (int)(temp / beamHeight);

                if (temp % beamHeight > (beamHeight / 2.0F))
                {
                    cutNum = cutNum + 1;
                }

                y2 = y1LeftTop - (cutNum * beamHeight);
            }

            // The end points are stored rounded to four decimals. The line loop and its range
            // checks use these rounded values.
            this.ProcessStartX = float.Parse(string.Format("{0:F4}", x1));
            this.ProcessStartY = float.Parse(string.Format("{0:F4}", y1));
            this.ProcessEndX = float.Parse(string.Format("{0:F4}", x2));
            this.ProcessEndY = float.Parse(string.Format("{0:F4}", y2));

            return true;
        }

        /// <summary>
        /// Scanner Process 좌표가 Radius 내에 포함되어있는지 확인하는 함수.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private bool IsCoordInWafer(double x, double y)
        {
            // Points on the circle count as inside. The flat is not checked here; it only limits
            // ProcessEndY.
            return (System.Math.Pow(x, 2) + System.Math.Pow(y, 2)) <= (System.Math.Pow(this.Radius - this.EdgeRound, 2));
        }

        /// <summary>
        /// 생성되는 Line 들이 Ellipse 와 접점을 이루는 y 좌표 값 구하는 함수.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private double GetPointYOfContactOfEllips(double x, double y)
        {
            double ret = 0.0;

            // Rounding first makes the result match the four-decimal coordinates stored elsewhere.
            // y only supplies the sign of the result.
            x = double.Parse(string.Format("{0:F4}", x));       // Scanner Process 를 진행하는 Line 의 y 좌표 (소수점 4째 자리 이하 반올림);
            y = double.Parse(string.Format("{0:F4}", y));       // Scanner Process 를 진행하는 Line 의 x 좌표 (소수점 4째 자리 이하 반올림);

            // Example with usable radius 75: x 45 gives sqrt(5625 - 2025) = 60, returned as 60 or
            // -60 by the sign of y. An |x| beyond the radius gives NaN.
            ret = System.Math.Sqrt(System.Math.Pow(this.Radius - this.EdgeRound, 2) - System.Math.Pow(x, 2));
            ret = (y < 0) ? -ret : ret;
            ret = double.Parse(string.Format("{0:F4}", ret));   // 생성되는 Line 들이 Ellipse 와 접점을 이루는 y 좌표 (소수점 4째 자리 이하 반올림);

            return ret;
        }

        /// <summary>
        /// Process 할 Process Line 생성 함수.
        /// </summary>
        private bool CreateProcessLines()
        {
            if (!this.IsProcessEnable)
            {
                return false;
            }

            // Lines alternate direction by this index. Even lines jump to the top end and mark
            // down to the bottom; odd lines jump to the bottom and mark up, so consecutive lines
            // run in opposite directions. BeamWidth must exceed BeamWidthOverlap, or x never
            // advances and the loop below does not end.
            int jumpIndex = 0;

            // Reset because the loop adds to it for each line, and AccTime is taken from its
            // running value.
            this.ProcessLength = 0;
            double jumpCoordY = 0;                              // Jump Y 좌표
            double markCoordY = 0;                              // Mark Y 좌표
            float beamHeight = this.BeamHeight - this.BeamHeightOverlap;   // Height ( 가로 ) Process Beam 크기
            beamHeight = float.Parse(string.Format("{0:F4}", beamHeight));  // 소수점 4째 자리 이하 반올림

            this.ProcessList.Clear();                           // 처리지 Line Reset
            // AccTime is set once. It is the path length run before the first line whose jump end
            // reaches ProcessStartY, or ProcessEndY for areas reaching below the centre. Earlier
            // lines, shortened by the circle, count as run-up. If no line qualifies, AccTime keeps
            // its earlier value.
            bool firstLine = true;                              // Wafer 처리지 시간 체크용 플래그

            // Process Area 영역이 Wafer 에 포함되는지 확인
            for (double x = this.ProcessStartX; x <= this.ProcessEndX; x = x + (this.BeamWidth - this.BeamWidthOverlap))    // Process Start X ~ Process End X 값 까지 BeamWidth 만큼 이동
            {
                // For areas whose bottom is at or above the centre, both ends are measured from
                // ProcessEndY. Otherwise they are measured from ProcessStartY, so snapping counts
                // whole pitches from that anchor. ProcessStartY may have been capped at the
                // radius, so ProcessEndY + Height need not equal it.
                if (this.ProcessEndY >= 0)                       // Process End Y 좌표가 0 보다 클 경우
                {
                    // Wafer 외각 Detect --> 2->3 방향으로 Scan
                    if (jumpIndex % 2 == 0)                     // Scan 방향에 따른 Mark -  Jump
                    {
                        if (IsCoordInWafer(x, this.ProcessEndY + this.Height))    // 동시에 Laser 가 조사 되는 영역의 좌표가 Ellipse 범위 안에 있을 경우
                        {
                            jumpCoordY = this.ProcessEndY + this.Height;        // Y Coord == High_position
                        }
                        else                                    // 동시에 Laser 가 조사 되는 영역의 좌표가 Ellipse 범위 밖에 있을 경우
                        {
                            // The crossing is snapped to a whole number of pitches above
                            // ProcessEndY. The floor or ceiling choice uses the crossing's own
                            // remainder y % pitch, while the count is taken from ProcessEndY.
                            // Example with ProcessEndY 20 and pitch 0.1: a crossing at 45.37 has
                            // remainder 0.07 ≥ 0.05, and floor(253.7) = 253 gives 45.3. A crossing
                            // at 45.32 takes the ceiling, 254, giving 45.4.
                            jumpCoordY = GetPointYOfContactOfEllips(x, this.ProcessEndY + this.Height);   // Y Coord = 생성되는 Line 들과 Ellipse 가 접하는 Y 좌표
                            // Line 들과 Ellipse 가 접하는 Y 좌표가 Wafer 의 Beam Height - Overlap 값보다 클 경우
                            if (jumpCoordY % beamHeight >= beamHeight / 2)  
                            {
                                // Wafer 의 Beam Height - Overlap 값은 ProcessEndY 이므로 (Line 들과 Ellipse 가 접하는 Y 좌표 - ProcessEndY) 값을
                                // 나눈 후 n 의 소수점을 내림한 값에 Beam Height - Overlap 를 곱하는 것으로 보정한다.
                                jumpCoordY = this.ProcessEndY + beamHeight * System.Math.Floor((jumpCoordY - this.ProcessEndY) / beamHeight); // n + d d>0.5f => Math.ceil(n ) = n+1 : 올림, Math.floor(d) = n 내림처리
                            }
                            else
                            {
                                // Line 들과 Ellipse 가 접하는 Y 좌표가 Wafer 의 Beam Height - Overlap 값 보다 작을 경우
                                // Wafer 의 Beam Height - Overlap 값은 ProcessEndY 이므로 (Line 들과 Ellipse 가 접하는 Y 좌표 - ProcessEndY) 값을
                                // 나눈 후 n 의 소수점을 올림한 값에 Beam Height - Overlap 를 곱하는 것으로 보정한다.
                                jumpCoordY = this.ProcessEndY + beamHeight * System.Math.Ceiling((jumpCoordY - this.ProcessEndY) / beamHeight);
                            }
                        }

                        if (IsCoordInWafer(x, this.ProcessEndY))                        // 동시에 Laser 가 조사 되는 영역의 좌표가 Ellipse 범위 안에 있을 경우
                        {
                            markCoordY = this.ProcessEndY;                    // Y Coord == Low_ position
                        }
                        else                                                // 동시에 Laser 가 조사 되는 영역의 좌표가 Ellipse 범위 밖에 있을 경우
                        {
                            // The same snap is applied to the bottom end of the line.
                            markCoordY = GetPointYOfContactOfEllips(x, this.ProcessEndY);             // Y Coord = 생성되는 Line 들과 Ellipse 가 접하는 Y 좌표
                            // Line 들과 Ellipse 가 접하는 Y 좌표가 Wafer 의 Beam Height - Overlap 값보다 클 경우
                            if (markCoordY % beamHeight >= beamHeight / 2)
                            {
                                // Wafer 의 Beam Height - Overlap 값은 ProcessEndY 이므로 (Line 들과 Ellipse 가 접하는 Y 좌표 - ProcessEndY) 값을
                                // 나눈 후 n 의 소수점을 내림한 값에 Beam Height - Overlap 를 곱하는 것으로 보정한다.
                                markCoordY = this.ProcessEndY + beamHeight * System.Math.Floor((markCoordY - this.ProcessEndY) / beamHeight); // n + d d>0.5f => Math.ceil(n ) = n+1 : 올림, Math.floor(d) = n 내림처리
                            }
                            else
                            {
                                // Line 들과 Ellipse 가 접하는 Y 좌표가 Wafer 의 Beam Height - Overlap 값 보다 작을 경우
                                // Wafer 의 Beam Height - Overlap 값은 ProcessEndY 이므로 (Line 들과 Ellipse 가 접하는 Y 좌표 - ProcessEndY) 값을
                                // 나눈 후 n 의 소수점을 올림한 값에 Beam Height - Overlap 를 곱하는 것으로 보정한다.
                                markCoordY = this.ProcessEndY + beamHeight * System.Math.Ceiling((markCoordY - this.ProcessEndY) / beamHeight);
                            }
                        }

                        // 첫번째 Process Coord 라인일 경우
                        if (firstLine && (jumpCoordY >= this.ProcessStartY))
                        {
                            firstLine = false;                  // 첫번재 라인 체크용 Flag 변경
                            // Example: 12 mm of run-up with pitch 0.1 (speed 100) gives 12 / 100 =
                            // 0.12.
                            this.AccTime = this.ProcessLength / this.ScannerProcessSpeed;       // 가속 시간 체크
                        }
                    }
                    else
                    {
                        if (IsCoordInWafer(x, this.ProcessEndY))                        // 동시에 Laser 가 조사 되는 영역의 좌표가 Ellipse 범위 안에 있을 경우
                        {
                            jumpCoordY = this.ProcessEndY;                    // Y Coord == Low_ position
                        }
                        else                                                // 동시에 Laser 가 조사 되는 영역의 좌표가 Ellipse 범위 밖에 있을 경우
                        {
                            jumpCoordY = GetPointYOfContactOfEllips(x, this.ProcessEndY);             // Y Coord = 생성되는 Line 들과 Ellipse 가 접하는 Y 좌표
                            // Line 들과 Ellipse 가 접하는 Y 좌표가 Wafer 의 Beam Height - Overlap 값보다 클 경우
                            if (jumpCoordY % beamHeight >= beamHeight / 2)
                            {
                                // Wafer 의 Beam Height - Overlap 값은 ProcessEndY 이므로 (Line 들과 Ellipse 가 접하는 Y 좌표 - ProcessEndY) 값을
                                // 나눈 후 n 의 소수점을 내림한 값에 Beam Height - Overlap 를 곱하는 것으로 보정한다.
                                jumpCoordY = this.ProcessEndY + beamHeight * System.Math.Floor((jumpCoordY - this.ProcessEndY) / beamHeight); // n + d d>0.5f => Math.ceil(n ) = n+1 : 올림, Math.floor(d) = n 내림처리
                            }
                            else
                            {
                                // Line 들과 Ellipse 가 접하는 Y 좌표가 Wafer 의 Beam Height - Overlap 값 보다 작을 경우
                                // Wafer 의 Beam Height - Overlap 값은 ProcessEndY 이므로 (Line 들과 Ellipse 가 접하는 Y 좌표 - ProcessEndY) 값을
                                // 나눈 후 n 의 소수점을 올림한 값에 Beam Height - Overlap 를 곱하는 것으로 보정한다.
                                jumpCoordY = this.ProcessEndY + beamHeight * System.Math.Ceiling((jumpCoordY - this.ProcessEndY) / beamHeight);
                            }
                        }

                        if (IsCoordInWafer(x, this.ProcessEndY + this.Height))    // 동시에 Laser 가 조사 되는 영역의 좌표가 Ellipse 범위 안에 있을 경우
                        {
                            markCoordY = this.ProcessEndY + this.Height;        // Y Coord == High_position
                        }
                        else                                    // 동시에 Laser 가 조사 되는 영역의 좌표가 Ellipse 범위 밖에 있을 경우
                        {
                            markCoordY = GetPointYOfContactOfEllips(x, this.ProcessEndY + this.Height);   // Y Coord = 생성되는 Line 들과 Ellipse 가 접하는 Y 좌표
                            // Line 들과 Ellipse 가 접하는 Y 좌표가 Wafer 의 Beam Height - Overlap 값보다 클 경우
                            if (markCoordY % beamHeight >= beamHeight / 2)
                            {
                                // Wafer 의 Beam Height - Overlap 값은 ProcessEndY 이므로 (Line 들과 Ellipse 가 접하는 Y 좌표 - ProcessEndY) 값을
                                // 나눈 후 n 의 소수점을 내림한 값에 Beam Height - Overlap 를 곱하는 것으로 보정한다.
                                markCoordY = this.ProcessEndY + beamHeight * System.Math.Floor((markCoordY - this.ProcessEndY) / beamHeight); // n + d d>0.5f => Math.ceil(n ) = n+1 : 올림, Math.floor(d) = n 내림처리
                            }
                            else
                            {
                                // Line 들과 Ellipse 가 접하는 Y 좌표가 Wafer 의 Beam Height - Overlap 값 보다 작을 경우
                                // Wafer 의 Beam Height - Overlap 값은 ProcessEndY 이므로 (Line 들과 Ellipse 가 접하는 Y 좌표 - ProcessEndY) 값을
                                // 나눈 후 n 의 소수점을 올림한 값에 Beam Height - Overlap 를 곱하는 것으로 보정한다.
                                markCoordY = this.ProcessEndY + beamHeight * System.Math.Ceiling((markCoordY - this.ProcessEndY) / beamHeight);
                            }
                        }
                        // 첫번째 Process Coord 라인일 경우
                        if (firstLine && (jumpCoordY >= this.ProcessStartY))
                        {
                            firstLine = false;                  // 첫번재 라인 체크용 Flag 변경
                            this.AccTime = this.ProcessLength / this.ScannerProcessSpeed;       // 가속 시간 체크
                        }
                    }


                    // Neither end may fall below ProcessEndY, but snapping or the crossing itself
                    // can land under it.
                    if (markCoordY < this.ProcessEndY)           // Mark Y 좌표 값이 Wafer 의 Beam Height - Overlap 값 보다 작을 경우
                    {
                        markCoordY = this.ProcessEndY;           // Mark Y 좌표 값을 Wafer 의 Beam Height - Overlap 값으로 설정
                    }

                    if (jumpCoordY < this.ProcessEndY)           // Jump Y 좌표 값이 Wafer 의 Beam Height - Overlap 값 보다 작을 경우
                    {
                        jumpCoordY = this.ProcessEndY;           // Jump Y 좌표 값을 Wafer 의 Beam Height - Overlap 값으로 설정
                    }

                    // x is the loop variable, so rounding it here also clears float error before
                    // the next step is added. This keeps the line spacing from drifting.
                    jumpCoordY = double.Parse(string.Format("{0:F4}", jumpCoordY));      // 소수점 4째 자리 이하 반올림
                    markCoordY = double.Parse(string.Format("{0:F4}", markCoordY));      // 소수점 4째 자리 이하 반올림
                    x = double.Parse(string.Format("{0:F4}", x));                        // 소수점 4째 자리 이하 반올림

                    // Each line adds exactly one JUMP and then one MARK at the same x. The list
                    // therefore has an even length, with pairs in scan order.
                    this.ProcessList.Add(new Coord(ScanMode.JUMP, x, jumpCoordY));      // Wafer Processing 시 Laser On 하지 않는 경우
                    this.ProcessList.Add(new Coord(ScanMode.MARK, x, markCoordY));

                    // Example: a 30 mm mark with pitch 0.1 adds 30 + 0.2 + 0.1 = 30.3.
                    this.ProcessLength += System.Math.Abs(markCoordY - jumpCoordY);                    // ProcessLength - 이동 거리
                    this.ProcessLength += 0.2;                                                          // ProcessLength - 반사경 이동 거리
                    this.ProcessLength += beamHeight;                                                    // ProcessLength - 시작 점 scale 이동 거리

                    jumpIndex++;
                }
                else
                {
                    // Mirror of the branch above, anchored on ProcessStartY and counting pitches
                    // downward.
                    if (jumpIndex % 2 == 0)                  // Scan 방향에 따른 Mark -  Jump
                    {
                        if (IsCoordInWafer(x, this.ProcessStartY))                        // 동시에 Laser 가 조사 되는 영역의 좌표가 Ellipse 범위 안에 있을 경우
                        {
                            jumpCoordY = this.ProcessStartY;                    // Y Coord == Low_ position
                        }
                        else                                                // 동시에 Laser 가 조사 되는 영역의 좌표가 Ellipse 범위 밖에 있을 경우
                        {
                            // In C# the remainder of a negative crossing is zero or negative, so
                            // the half-pitch test fails and the ceiling is always taken. Example
                            // with ProcessStartY -10 and pitch 0.1: a crossing at -7.36 gives
                            // ceiling(-26.4) = -26, so the end is -10 + 2.6 = -7.4.
                            jumpCoordY = GetPointYOfContactOfEllips(x, this.ProcessStartY);             // Y Coord = 생성되는 Line 들과 Ellipse 가 접하는 Y 좌표
                            // Line 들과 Ellipse 가 접하는 Y 좌표가 Wafer 의 Beam Height - Overlap 값보다 클 경우
                            if (jumpCoordY % beamHeight >= beamHeight / 2)
                            {
                                // Wafer 의 Beam Height - Overlap 값은 ProcessEndY 이므로 (Line 들과 Ellipse 가 접하는 Y 좌표 - ProcessEndY) 값을
                                // 나눈 후 n 의 소수점을 내림한 값에 Beam Height - Overlap 를 곱하는 것으로 보정한다.
                                jumpCoordY = this.ProcessStartY - beamHeight * System.Math.Floor((this.ProcessStartY - jumpCoordY) / beamHeight); // n + d d>0.5f => Math.ceil(n ) = n+1 : 올림, Math.floor(d) = n 내림처리
                            }
                            else
                            {
                                // Line 들과 Ellipse 가 접하는 Y 좌표가 Wafer 의 Beam Height - Overlap 값 보다 작을 경우
                                // Wafer 의 Beam Height - Overlap 값은 ProcessEndY 이므로 (Line 들과 Ellipse 가 접하는 Y 좌표 - ProcessEndY) 값을
                                // 나눈 후 n 의 소수점을 올림한 값에 Beam Height - Overlap 를 곱하는 것으로 보정한다.
                                jumpCoordY = this.ProcessStartY - beamHeight * System.Math.Ceiling((this.ProcessStartY - jumpCoordY) / beamHeight);
                            }
                        }

                        if (IsCoordInWafer(x, this.ProcessStartY - this.Height))    // 동시에 Laser 가 조사 되는 영역의 좌표가 Ellipse 범위 안에 있을 경우
                        {
                            markCoordY = this.ProcessStartY - this.Height;        // Y Coord == High_position
                        }
                        else                                    // 동시에 Laser 가 조사 되는 영역의 좌표가 Ellipse 범위 밖에 있을 경우
                        {
                            markCoordY = GetPointYOfContactOfEllips(x, this.ProcessStartY - this.Height);   // Y Coord = 생성되는 Line 들과 Ellipse 가 접하는 Y 좌표
                            // Line 들과 Ellipse 가 접하는 Y 좌표가 Wafer 의 Beam Height - Overlap 값보다 클 경우
                            if (markCoordY % beamHeight >= beamHeight / 2)
                            {
                                // Wafer 의 Beam Height - Overlap 값은 ProcessEndY 이므로 (Line 들과 Ellipse 가 접하는 Y 좌표 - ProcessEndY) 값을
                                // 나눈 후 n 의 소수점을 내림한 값에 Beam Height - Overlap 를 곱하는 것으로 보정한다.
                                markCoordY = this.ProcessStartY - beamHeight * System.Math.Floor((this.ProcessStartY - markCoordY) / beamHeight); // n + d d>0.5f => Math.ceil(n ) = n+1 : 올림, Math.floor(d) = n 내림처리
                            }
                            else
                            {
                                // Line 들과 Ellipse 가 접하는 Y 좌표가 Wafer 의 Beam Height - Overlap 값 보다 작을 경우
                                // Wafer 의 Beam Height - Overlap 값은 ProcessEndY 이므로 (Line 들과 Ellipse 가 접하는 Y 좌표 - ProcessEndY) 값을
                                // 나눈 후 n 의 소수점을 올림한 값에 Beam Height - Overlap 를 곱하는 것으로 보정한다.
                                markCoordY = this.ProcessStartY - beamHeight * System.Math.Ceiling((this.ProcessStartY - markCoordY) / beamHeight);
                            }
                        }

                        // 첫번째 Process Coord 라인일 경우
                        if (firstLine && (jumpCoordY <= this.ProcessEndY))
                        {
                            firstLine = false;                  // 첫번재 라인 체크용 Flag 변경
                            this.AccTime = this.ProcessLength / this.ScannerProcessSpeed;       // 가속 시간 체크
                        }
                    }
                    else
                    {
                        if (IsCoordInWafer(x, this.ProcessStartY - this.Height))    // 동시에 Laser 가 조사 되는 영역의 좌표가 Ellipse 범위 안에 있을 경우
                        {
                            jumpCoordY = this.ProcessStartY - this.Height;        // Y Coord == High_position
                        }
                        else                                    // 동시에 Laser 가 조사 되는 영역의 좌표가 Ellipse 범위 밖에 있을 경우
                        {
                            jumpCoordY = GetPointYOfContactOfEllips(x, this.ProcessStartY - this.Height);   // Y Coord = 생성되는 Line 들과 Ellipse 가 접하는 Y 좌표
                            // Line 들과 Ellipse 가 접하는 Y 좌표가 Wafer 의 Beam Height - Overlap 값보다 클 경우
                            if (jumpCoordY % beamHeight >= beamHeight / 2)
                            {
                                // Wafer 의 Beam Height - Overlap 값은 ProcessEndY 이므로 (Line 들과 Ellipse 가 접하는 Y 좌표 - ProcessEndY) 값을
                                // 나눈 후 n 의 소수점을 내림한 값에 Beam Height - Overlap 를 곱하는 것으로 보정한다.
                                jumpCoordY = this.ProcessStartY - beamHeight * System.Math.Floor((this.ProcessStartY - jumpCoordY) / beamHeight); // n + d d>0.5f => Math.ceil(n ) = n+1 : 올림, Math.floor(d) = n 내림처리
                            }
                            else
                            {
                                // Line 들과 Ellipse 가 접하는 Y 좌표가 Wafer 의 Beam Height - Overlap 값 보다 작을 경우
                                // Wafer 의 Beam Height - Overlap 값은 ProcessEndY 이므로 (Line 들과 Ellipse 가 접하는 Y 좌표 - ProcessEndY) 값을
                                // 나눈 후 n 의 소수점을 올림한 값에 Beam Height - Overlap 를 곱하는 것으로 보정한다.
                                jumpCoordY = this.ProcessStartY - beamHeight * System.Math.Ceiling((this.ProcessStartY - jumpCoordY) / beamHeight);
                            }
                        }

                        if (IsCoordInWafer(x, this.ProcessStartY))                        // 동시에 Laser 가 조사 되는 영역의 좌표가 Ellipse 범위 안에 있을 경우
                        {
                            markCoordY = this.ProcessStartY;                    // Y Coord == Low_ position
                        }
                        else                                                // 동시에 Laser 가 조사 되는 영역의 좌표가 Ellipse 범위 밖에 있을 경우
                        {
                            markCoordY = GetPointYOfContactOfEllips(x, this.ProcessStartY);             // Y Coord = 생성되는 Line 들과 Ellipse 가 접하는 Y 좌표
                            // Line 들과 Ellipse 가 접하는 Y 좌표가 Wafer 의 Beam Height - Overlap 값보다 클 경우
                            if (markCoordY % beamHeight >= beamHeight / 2)
                            {
                                // Wafer 의 Beam Height - Overlap 값은 ProcessEndY 이므로 (Line 들과 Ellipse 가 접하는 Y 좌표 - ProcessEndY) 값을
                                // 나눈 후 n 의 소수점을 내림한 값에 Beam Height - Overlap 를 곱하는 것으로 보정한다.
                                markCoordY = this.ProcessStartY - beamHeight * System.Math.Floor((this.ProcessStartY - markCoordY) / beamHeight); // n + d d>0.5f => Math.ceil(n ) = n+1 : 올림, Math.floor(d) = n 내림처리
                            }
                            else
                            {
                                // Line 들과 Ellipse 가 접하는 Y 좌표가 Wafer 의 Beam Height - Overlap 값 보다 작을 경우
                                // Wafer 의 Beam Height - Overlap 값은 ProcessEndY 이므로 (Line 들과 Ellipse 가 접하는 Y 좌표 - ProcessEndY) 값을
                                // 나눈 후 n 의 소수점을 올림한 값에 Beam Height - Overlap 를 곱하는 것으로 보정한다.
                                markCoordY = this.ProcessStartY - beamHeight * System.Math.Ceiling((this.ProcessStartY - markCoordY) / beamHeight);
                            }
                        }
                        // 첫번째 Process Coord 라인일 경우
                        if (firstLine && (jumpCoordY <= this.ProcessEndY))
                        {
                            firstLine = false;                  // 첫번재 라인 체크용 Flag 변경
                            this.AccTime = this.ProcessLength / this.ScannerProcessSpeed;       // 가속 시간 체크
                        }
                    }

                    // Same lower bound at ProcessEndY as in the branch above.
                    if (markCoordY < this.ProcessEndY)           // Mark Y 좌표 값이 Wafer 의 Beam Height - Overlap 값 보다 작을 경우
                    {
                        markCoordY = this.ProcessEndY;           // Mark Y 좌표 값을 Wafer 의 Beam Height - Overlap 값으로 설정
                    }

                    if (jumpCoordY < this.ProcessEndY)           // Jump Y 좌표 값이 Wafer 의 Beam Height - Overlap 값 보다 작을 경우
                    {
                        jumpCoordY = this.ProcessEndY;           // Jump Y 좌표 값을 Wafer 의 Beam Height - Overlap 값으로 설정
                    }

                    jumpCoordY = double.Parse(string.Format("{0:F4}", jumpCoordY));      // 소수점 4째 자리 이하 반올림
                    markCoordY = double.Parse(string.Format("{0:F4}", markCoordY));      // 소수점 4째 자리 이하 반올림
                    x = double.Parse(string.Format("{0:F4}", x));                        // 소수점 4째 자리 이하 반올림

                    this.ProcessList.Add(new Coord(ScanMode.JUMP, x, jumpCoordY));      // Wafer Processing 시 Laser On 하지 않는 경우
                    this.ProcessList.Add(new Coord(ScanMode.MARK, x, markCoordY));   

                    this.ProcessLength += System.Math.Abs(markCoordY - jumpCoordY);                    // ProcessLength - 이동 거리
                    this.ProcessLength += 0.2;                                                          // ProcessLength - 반사경 이동 거리
                    this.ProcessLength += beamHeight;                                                    // ProcessLength - 시작 점 scale 이동 거리

                    jumpIndex++;
                }
            }

            // The total is rounded to three decimals. AccTime was already taken from the unrounded
            // running value.
            this.ProcessLength = double.Parse(string.Format("{0:F3}", this.ProcessLength));     // 소수점 3째 자리 이하 반올림

            return true;
        }

        /// <summary>
        /// ProcessInfo 클래스 복제 함수.
        /// </summary>
        /// <returns></returns>
        public ProcessInfo Clone()
        {
            // The constructor first runs its own computation. Every field is then overwritten
            // without calling SetProcessData, so the clone keeps the source's points even if its
            // inputs changed after the last computation.
            ProcessInfo processInfo = new ProcessInfo();

            processInfo.Radius = this.Radius;                                               // Wafer 반지름 값 설정
            processInfo.DistanceFromCenterToPrimaryFlat = this.DistanceFromCenterToPrimaryFlat;  // Wafer 중심에서 Primary Flat 까지의 거리 설정
            processInfo.EdgeRound = this.EdgeRound;                                         // Wafer Edge Round 기준 설정

            processInfo.StartX = this.StartX;                                               // Process 할 Processing Area 의 x 시작 점 좌표
            processInfo.StartY = this.StartY;                                               // Process 할 Processing Area 의 y 시작 점 좌표
            processInfo.Height = this.Height;                                               // Process 할 Processing Area 의 세로 길이
            processInfo.Width = this.Width;                                                 // Process 할 Processing Area 의 가로 길이

            processInfo.ProcessStartX = this.ProcessStartX;                                 // Process 하기 시작하는 x 좌표
            processInfo.ProcessStartY = this.ProcessStartY;                                 // Process 하기 시작하는 y 좌표

            processInfo.ProcessEndX = this.ProcessEndX;                                     // Process 가 끝나는 x 좌표
            processInfo.ProcessEndY = this.ProcessEndY;                                     // Process 가 끝나는 y 좌표

            processInfo.BeamWidth = this.BeamWidth;                                         // Processing Beam 의 Default 세로 길이
            processInfo.BeamHeight = this.BeamHeight;                                       // Processing Beam 의 Default 가로 길이
            processInfo.BeamHeightOverlap = this.BeamHeightOverlap;                         // Processing Beam 의 가로 길이에서 겹치는 정도
            processInfo.BeamWidthOverlap = this.BeamWidthOverlap;                           // Processing Beam 의 세로 길이에서 겹치는 정도

            processInfo.Energy = this.Energy;                                               // Laser 의 Energy Power

            processInfo.IsProcessEnable = this.IsProcessEnable;                             // Scanner 가 Process 할 수 있는 상태인지 정보
            processInfo.ProcessLength = this.ProcessLength;                                 // Scanner 가 Process 할 길이
            processInfo.AccTime = this.AccTime;                                             // Scanner 가속도에 소요되는 시간

            foreach (Coord coord in this.ProcessList)                                       // Process 할 라인 리스트 Copy
            {
                Coord insCoord = new Coord(coord.ScanMode,coord.X,coord.Y);

                processInfo.ProcessList.Add(insCoord);
            }

            return processInfo;
        }

        /// <summary>
        /// ProcessInfo 클래스 정보가 일치하는지 확인.
        /// </summary>
        /// <param name="info1"></param>
        /// <param name="info2"></param>
        /// <returns></returns>
        public static bool IsEquals(ProcessInfo info1, ProcessInfo info2)
        {
            // Floating-point values are compared exactly. ProcessLength and AccTime are not
            // compared, so two infos that differ only there count as equal.
            bool bRet = true;

            if (info1 == null && info2 == null)                                     // ProcessInfo Data 정보가 없을 경우
            {
                bRet = true;                                                        // True
            }
            else if ((info1 != null && info2 == null) || (info1 == null && info2 != null))  // ProcessInfo Data 정보 중 하나가 없을 경우
            {
                bRet = false;                                                       // False
            }
            else                                                                    // ProcessInfo Data 정보가 있을 경우
            {
                bRet &= (info1.Radius == info2.Radius);                             // Wafer 반지름 값 체크
                bRet &= (info1.DistanceFromCenterToPrimaryFlat == info2.DistanceFromCenterToPrimaryFlat);   // Wafer 중심에서 Primary Flat 까지의 거리 체크
                bRet &= (info1.EdgeRound == info2.EdgeRound);                       // Wafer Edge Round 기준 체크

                bRet &= (info1.StartX == info2.StartX);                             // Process 할 Processing Area 의 x 시작 점 좌표 체크
                bRet &= (info1.StartY == info2.StartY);                             // Process 할 Processing Area 의 y 시작 점 좌표 체크
                bRet &= (info1.Height == info2.Height);                             // Process 할 Processing Area 의 세로 길이 체크
                bRet &= (info1.Width == info2.Width);                               // Process 할 Processing Area 의 가로 길이 체크

                bRet &= (info1.ProcessStartX == info2.ProcessStartX);               // Process 하기 시작하는 x 좌표 체크
                bRet &= (info1.ProcessStartY == info2.ProcessStartY);               // Process 하기 시작하는 y 좌표 체크

                bRet &= (info1.ProcessEndX == info2.ProcessEndX);                   // Process 가 끝나는 x 좌표 체크
                bRet &= (info1.ProcessEndY == info2.ProcessEndY);                   // Process 가 끝나는 y 좌표 체크

                bRet &= (info1.BeamWidth == info2.BeamWidth);                       // Processing Beam 의 Default 세로 길이 체크
                bRet &= (info1.BeamHeight == info2.BeamHeight);                     // Processing Beam 의 Default 가로 길이 체크
                bRet &= (info1.BeamHeightOverlap == info2.BeamHeightOverlap);       // Processing Beam 의 가로 길이에서 겹치는 정도 체크
                bRet &= (info1.BeamWidthOverlap == info2.BeamWidthOverlap);         // Processing Beam 의 세로 길이에서 겹치는 정도 체크

                bRet &= (info1.IsProcessEnable == info2.IsProcessEnable);           // Scanner 가 Process 할 수 있는 상태인지 정보 상태인지 정보 체크

                bRet &= (info1.Energy == info2.Energy);                             // Laser 의 Energy Power 값 확인

                // The point lists must match in count and then point by point in order. The loop
                // stops at the first difference.
                if (info1.ProcessList.Count == info2.ProcessList.Count)             // ProcessList Point Count 값이 같을 경우
                {
                    for (int i = 0; i < info1.ProcessList.Count; i++)               // ProcessList 에 있는 Point 순서대로 확인
                    {
                        bRet &= (info1.ProcessList[i].ScanMode == info2.ProcessList[i].ScanMode);
                        bRet &= (info1.ProcessList[i].X == info2.ProcessList[i].X); // X 좌표 값 체크
                        bRet &= (info1.ProcessList[i].Y == info2.ProcessList[i].Y); // Y 좌표 값 체크

                        if (!bRet)                                                  // 정보가 달라졌을 경우
                        {
                            break;                                                  // for문 종료
                        }
                    }
                }
                else                                                                // ProcessList Count 값이 다를 경우
                {
                    bRet = false;                                                   // False
                }
            }

            return bRet;
        }
    }
}
