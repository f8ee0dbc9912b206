namespace VALRAFEN.Info.RecipeInfo
{
    /// <summary> Foup Slot 별 Recipe (null 이면 공정하지 않는 Slot) </summary>
    public class FoupRecipe
    {
        /// <summary>
        /// Fixed at 25 entries; the index is the slot position.
        /// </summary>
        public string[] RecipeNames { get; set; } = new string[25];
    }
}
