using SausageRun;

namespace Host
{
    // Scene 1 joined from its parts: the run first (GameplayUI's Awake takes Camera.main), then the
    // interface, its services (the store the shops' IAP frames ask) and the shops under its canvas.
    public static partial class Scenes
    {
        private static readonly bool game = AddPart(1, 0, () => BuildGame());

        public static GameplayUI BuildGame()
        {
            RunScene.Build();
            GameplayUI ui = UiScene.Build();
            ServicesScene.Build(ui);
            ShopScene.Build(ui);
            return ui;
        }
    }
}
