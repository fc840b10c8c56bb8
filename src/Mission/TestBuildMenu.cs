/*
 * Test mission for the build menu. It registers itself as the current mission from its
 * constructor, allows ten unit types to be produced, and overrides the income, mining time and
 * time limit with the same values as TestMission. Run starts the base mission, warms the
 * DestroyEffects pool, sets 200 karmium and queues a scripted dialogue. As a router collection it
 * keeps only the last router passed to Add.
 */
using Mars.Effects;
using Mars.UI;
using UnityEngine;

namespace Mars.Mission
{
    public class TestBuildMenu : Mission, IRouterCollection
    {
        private IRouter LeaderRouter;
        private DefeatDialogBox DefeatDialogBox;

        public TestBuildMenu()
        {
            // Registration happens in the constructor, before Unity calls Awake, whereas
            // TestMission registers itself in Awake.
            CompositionRoot.SetCurrentMission(this);
            AvailableToProduce = new UnitTypeList{
                Units.Marine,
                Units.Bazooka,
                Units.Mortar,
                Units.Tank,
                Units.Mech,
                Units.Helicopter,
                Units.HumanTurret,
                Units.AntiAircraftGun,
                Units.Kazarma,
                Units.Factory
            };
        }

        public override Missions MissionType
        {
            get { return Missions.Tutorial; }
        }

        protected override int KarmiumIncome
        {
            get { return 10; }
        }

        protected override int KarmiumMiningTime
        {
            get { return 1; }
        }

        protected override float TimeLimit
        {
            get { return 1800; }
        }

        protected override void Awake()
        {
            base.Awake();

            SpriteManager sprites = CompositionRoot.GetSpriteManager();
        }

        public override void Run()
        {
            base.Run();
            ResourceManager.WarmAll<DestroyEffects>();
            
            // The starting balance is set after base.Run has finished.
            Karmium = 200;
            var uiRoot = CompositionRoot.GetMissionUIRoot();

            var keeper = CompositionRoot.GetMessageKeeper();

            // Each call adds a label and a line of text; these eleven lines are queued in this
            // order, and one label can appear twice in a row.
            keeper.Add("#АДЪЮТАНТ", "Командир, займите область около зеленого контейнера. Там располагается контрольный пункт охранной системы лаборатории - его необходимо деактивировать.");
            keeper.Add("#МАРКУС", "Так точно, выдвигаемся!");
            keeper.Add("#АДЪЮТАНТ", "Отлично, продвигайтесь к следующему контрольному пункту! Он расположен в области около синего контейнера.");
            keeper.Add("#МАРКУС", "Так точно, выдвигаемся!");
            keeper.Add("#АДЪЮТАНТ", "Отлично, продвигайтесь к следующему контрольному пункту! Он расположен в области около оранжевого контейнера.");
            keeper.Add("#МАРКУС", "Так точно, выдвигаемся!");
            keeper.Add("#МАРКУС", "Третий контрольный пункт деактивирован! Что-то происходит...");
            keeper.Add("#АДЪЮТАНТ", "Наблюдаю сильную электромагнитную активность...");
            keeper.Add("#МАРКУС", "Черт, они поднимают защитный барьер!");
            keeper.Add("#АДЪЮТАНТ", "Вижу неавторизованное подключение к нашей сети!");
            keeper.Add("#ПРИЗРАК", "Ха-ха-ха-ха! Это не так просто оказалось, да?");
        }

        /// <summary>
        /// Fetches the loading screen from the pool and has it load the tutorial mission; the two
        /// log lines bracket the pool fetch.
        /// </summary>
        private void LoadNewScene()
        {
            Debug.Log("LoadNewScene");
            LoadingScreen loadScreen = ResourceManager.GetFromPool<Tools, LoadingScreen>(Tools.LoadingScreen);
            Debug.Log("After awake");
            loadScreen.LoadMission(Missions.Tutorial);
        }

        /// <summary>
        /// Each call replaces the stored router, so only the most recent one is kept.
        /// </summary>
        public void Add(IRouter router)
        {
            LeaderRouter = router;
        }
    }
}
