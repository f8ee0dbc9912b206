using VALRAFEN.Module;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALRAFEN.Info.RecipeInfo
{
    /// <summary>
    /// Recipe 클래스.
    /// </summary>
    public class Recipe
    {
        /// <summary>
        /// Recipe 명.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Wafer 반지름 ( mm ). Default Value : 75 mm.
        /// </summary>
        public float Radius { get; set; }
        /// <summary>
        /// Wafer 중심과 Primary Flat 까지의 거리 ( mm ). Default Value : 30 mm.
        /// </summary>
        public float DistanceFromCenterToPrimaryFlat { get; set; }
        /// <summary>
        /// Defaults to 0 in the constructor. AddProcessInfo copies it into every ProcessInfo.
        /// </summary>
        public float EdgeRound { get; set; }
        /// <summary>
        /// Beam 가로 폭 ( mm, KeyenceCenter.BeamPoint.CenterX[45] - KeyenceCenter.BeamPoint.CenterX[46].
        /// Wafer 가로 폭이 Beam 보다 작을 경우 Beam 의 가로 폭을, 클 경우 Wafer 의 가로 폭을 Default Setting 값으로 한다.
        /// </summary>
        public float BeamWidth { get; set; }
        /// <summary>
        /// Beam 세로 폭 ( mm, KeyenceCenter.BeamPoint.Width[45].
        /// Wafer 세로 폭이 Beam 보다 작을 경우 Beam 의 세로 폭을, 클 경우 Wafer 의 세로 폭을 Default Setting 값으로 한다.
        /// </summary>
        public float BeamHeight { get; set; }
        /// <summary>
        /// Process 목록 설정.
        /// </summary>
        public List<ProcessInfo> ProcessInfoList { get; set; }
        /// <summary>
        /// 생성자.
        /// </summary>
        public Recipe()
        {
            this.Name = string.Empty;   // Recipe 명

            this.ProcessInfoList = new List<ProcessInfo>();             // ProcessInfo 리스트 설정
            this.ProcessInfoList.Clear();                               // ProcessInfo 리스트 초기화

            this.Radius = 75.0F;                                        // Process Area 반지름 값이 없을 경우 설정 Default Value.
            this.DistanceFromCenterToPrimaryFlat = 30.0F;               // Wafer 중심에서 Primary Flat 까지의 거리가 없을 경우 설정 Default Value.
            this.EdgeRound = 0.0F;                                      // Edge Round 기준 값이 없을 경우 설정 Default Value.

            this.BeamWidth = 0.1F;                                      // Scanner 빔 세로 폭 설정.
            this.BeamHeight = 0.1F;                                     // Scanner 빔 가로 폭 설정.
        }

        /// <summary>
        /// Recipe 단위 ProcessInfo 설정.
        /// </summary>
        /// <param name="processInfo"></param>
        public void AddProcessInfo(ProcessInfo processInfo)
        {
            // The caller's object is changed here: it takes the recipe's current geometry and beam
            // values before it is stored.
            processInfo.Radius = this.Radius;                   // Process Info 에 Radius 값 설정
            processInfo.DistanceFromCenterToPrimaryFlat = this.DistanceFromCenterToPrimaryFlat; // Process Info 에 중심에서 Primary Flat 까지의 거리 설정
            processInfo.EdgeRound = this.EdgeRound;             // Process Info 에 Edge Round 기준 설정
            processInfo.BeamWidth = this.BeamWidth;
            processInfo.BeamHeight = this.BeamHeight;

            // A clone is stored, so later edits to the caller's object do not reach the list.
            // Later changes to this recipe's Radius and the other values are not pushed into
            // entries already added.
            this.ProcessInfoList.Add(processInfo.Clone());
        }

        /// <summary>
        /// Recipe 클래스 복제 함수.
        /// </summary>
        /// <returns></returns>
        public Recipe Clone()
        {
            // A new Recipe starts with an empty list, so after AddRange the copy holds exactly
            // this recipe's entries.
            Recipe recipe = new Recipe();

            recipe.Name = this.Name;                            // Recipe 명 설정

            recipe.Radius = this.Radius;                        // Wafer 반지름 설정
            recipe.DistanceFromCenterToPrimaryFlat = this.DistanceFromCenterToPrimaryFlat;  // 중심에서 Primary Flat 까지의 거리 설정
            recipe.EdgeRound = this.EdgeRound;                  // Edge Round 기준 설정
            recipe.BeamWidth = this.BeamWidth;
            recipe.BeamHeight = this.BeamHeight;
            // Each entry is cloned directly, not through AddProcessInfo, so its stored geometry
            // values are kept as they are.
            recipe.ProcessInfoList.AddRange(this.ProcessInfoList.Select(p => p.Clone()));  // ProcessInfo 리스트 설정

            return recipe;
        }

        /// <summary>
        /// Recipe 클래스 정보가 일치하는지 확인.
        /// </summary>
        /// <param name="recipe1"></param>
        /// <param name="recipe2"></param>
        /// <returns></returns>
        public static bool IsEquals(Recipe recipe1, Recipe recipe2)
        {
            // Two nulls count as equal and exactly one null as unequal. Floats are compared
            // exactly, so values that differ only by rounding count as different.
            bool bRet = true;

            if (recipe1 == null && recipe2 == null)                                 // Recipe Data 정보가 없을 경우
            {
                bRet = true;                                                        // True
            }
            else if ((recipe1 != null && recipe2 == null) || (recipe1 == null && recipe2 != null))  // Recipe Data 정보 중 하나가 없을 경우
            {
                bRet = false;                                                       // False
            }
            else                                                                    // Recipe Data 정보가 있을 경우
            {
                // String == is ordinal and case-sensitive.
                bRet &= (recipe1.Name == recipe2.Name);                             // Recipe 명 같은지 확인

                bRet &= (recipe1.Radius == recipe2.Radius);                         // Wafer 반지름 같은지 확인
                bRet &= (recipe1.DistanceFromCenterToPrimaryFlat == recipe2.DistanceFromCenterToPrimaryFlat);   // 중심에서 Primary Flat 까지의 거리가 같은지 확인
                bRet &= (recipe1.EdgeRound == recipe2.EdgeRound);                   // Edge Round 기준이 같은지 확인
                bRet &= (recipe1.BeamWidth == recipe2.BeamWidth);                   // Beam 가로 폭이 같은지 확인
                bRet &= (recipe1.BeamHeight == recipe2.BeamHeight);                 // Beam 세로 폭이 같은지 확인

                // The comparison is by index, so the same entries in a different order count as
                // unequal.
                if (recipe1.ProcessInfoList.Count == recipe2.ProcessInfoList.Count) // ProcessInfoList Count 값이 같을 경우
                {
                    for (int i = 0; i < recipe1.ProcessInfoList.Count; i++)         // ProcessInfoList 에 있는 List 순서대로 확인
                    {
                        bRet &= ProcessInfo.IsEquals(recipe1.ProcessInfoList[i], recipe2.ProcessInfoList[i]);   // ProcessData 정보가 같은지 확인

                        // Once bRet is false it cannot become true again, so the remaining entries
                        // are not checked.
                        if (!bRet)                                                  // 정보가 달라졌을 경우
                        {
                            break;                                                  // for문 종료
                        }
                    }
                }
                else                                                                // ProcessInfoList Count 값이 다를 경우
                {
                    bRet = false;                                                   // False
                }
            }

            return bRet;
        }
    }
}
