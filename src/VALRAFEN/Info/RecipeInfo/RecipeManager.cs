using VALRAFEN.Base;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VALRAFEN.Info.RecipeInfo
{
    /// <summary>
    /// Keeps recipes in memory keyed by recipe Name and mirrors them to XML files under
    /// C:/VALRAFEN/Info/Recipe/. Except for the Recipes property, callers only get clones.
    /// </summary>
    public class RecipeManager : XmlManager<Recipe>
    {
        Equipment _equipment;

        /// <summary>
        /// This exposes the stored dictionary itself, so values read from it are the stored
        /// instances, not clones.
        /// </summary>
        public Dictionary<string, Recipe> Recipes { get => _recipes; set => _recipes = value; }

        private readonly string _extension = ".xml";    // 파일 확장자
        private readonly string _filePath = @"Recipe/";     // Recipe 경로

        private Dictionary<string, Recipe> _recipes = new Dictionary<string, Recipe>();   // Recipe File 관리 목록
      
        public RecipeManager(Equipment equipment)
        {
            _equipment = equipment;

            // Files already on disk are loaded as soon as the manager is built.
            RefreshRecipes();
        }
                
        /// <summary>
        /// C:\\VALRAFEN\\Info\\Recipe\\ 경로의 Recipe File을 Refresh 하는 함수이다
        /// </summary>
        public void RefreshRecipes()
        {
            DirectoryInfo di = new DirectoryInfo(@"C:/VALRAFEN/Info/" + _filePath);   // 경로 확인
            if (!di.Exists) // 경로가 존재하는지 확인
            {
                di.Create();    // Directory 생성
            }

            // The key is the Name read from inside the file, not the file name. If two files hold
            // the same Name, the one enumerated later wins. Files that fail to read are skipped.
            // Entries whose files have gone are never removed here.
            FileInfo[] fileInfo = di.GetFiles("*.xml"); // Recipe 경로 이하 모든 파일을 리딩하여 fileInfo 배열로 할당
            foreach (FileInfo fi in fileInfo)
            {
                Recipe recipe = new Recipe();

                if (TryReadFile(fi.FullName, out recipe))   // Recipe 파일을 리딩하여 Recipe 변수에 담는다
                {
                    // 같은 이름의 Recipe 파일이 이미 등록되었는지 확인하고, 없다면 새로 추가한다
                    if (Recipes.ContainsKey(recipe.Name))
                    {
                        Recipes[recipe.Name] = recipe.Clone();
                    }
                    else
                    {
                        Recipes.Add(recipe.Name, recipe.Clone());
                    }
                }
            }
        }

        public void SaveOrCreate(Recipe recipe)
        {
            // The file name is built from recipe.Name, so the Name must be usable as a file name.
            SaveFile(@"C:/VALRAFEN/Info/" + _filePath + recipe.Name + _extension, recipe);   // Recipe를 File로 Save

            // Save한 Recipe 파일이 Memory에 있는지 확인 후 추가하거나 덮어쓰기 한다
            if (Recipes.ContainsKey(recipe.Name))
            {
                Recipes[recipe.Name] = recipe.Clone();
            }
            else
            {
                Recipes.Add(recipe.Name, recipe.Clone());
            }
        }

        public void Delete(string recipeName)
        {
            // Removing a name that is not in memory is ignored.
            DeleteFile("C:/VALRAFEN/Info/" + _filePath + recipeName + _extension); // Recipe File 제거

            // Memory에 등록된 제거할 Recipe 파일을 제거
            if (Recipes.ContainsKey(recipeName))
            {
                Recipes.Remove(recipeName);
            }
        }

        // Recipe 정보를 저장하고 있는 Dictionary에 인자로 받은 이름의 Recipe가 있는지 확인
        public bool ExistsRecipe(string recipeName)
        {
            if (Recipes.ContainsKey(recipeName))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        // 인자로 받은 Name의 Recipe 객체를 반환
        public Recipe GetRecipe(string recipeName)
        {
            if (ExistsRecipe(recipeName))
            {
                // Returns a clone, so edits do not change the stored recipe until SaveOrCreate is
                // called.
                return Recipes[recipeName].Clone();
            }
            else
            {
                return null;
            }
        }

        public Recipe[] GetRecipeList()
        {
            List<Recipe> recipes = new List<Recipe>();  // 저장되어있는 Recipe 파일을 Arr로 반환하기 위한 List
            foreach (Recipe recipe in Recipes.Values)
            {
                recipes.Add(recipe.Clone());    // 인자로 받은 배열 변수에 저장
            }

            return recipes.ToArray();
        }
    }
}
