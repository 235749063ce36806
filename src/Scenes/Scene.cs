/*
 * Values are cast to int and used directly as build indices for SceneManager.LoadScene.
 */
namespace Scenes
{

    public enum Scene
    {
        Boot,
        MainMenu,
        Level1,
        Level2,
        Level3,
        Level4,
        Level5,
        Level6,
        Level7,
        Level8,
    }


}
