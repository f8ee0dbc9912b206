/*
 * Callback signature receiving one Recipe and returning nothing.
 */
namespace VALRAFEN
{
    public delegate void RecipeExcuteEvent(VALRAFEN.Info.RecipeInfo.Recipe recipe);
}
