/*
 * Holds one FOUP's state: the Equipment passed in, a port number starting at 1, a status starting
 * Empty and a new FoupRecipe.
 */
using VALRAFEN.Info.RecipeInfo;

namespace VALRAFEN.Info.FoupInfo
{
    public class Foup
    {
        Equipment _equipment;
        public FoupStatus status;
        public FoupRecipe foupRecipe;
        public int portNumber;
        
        public Foup(Equipment equipment)
        {
            _equipment = equipment; // Equipment 가져오기

            portNumber = 1;
            status = FoupStatus.Empty;
            foupRecipe = new FoupRecipe();
        }
    }
}
