/*
 * Builds the objects of the two known scenes when Engine.Load calls Build, which Host sets as
 * Engine.build in its static constructor. LevelSelection makes the menu's canvas tree and fills
 * every field of a LevelSelectionManager from it. GamePlayScene makes the gameplay canvas, camera,
 * arrow, prefab sets, the story levels from LevelChildren, the challenge points, three cars each
 * with its own GamePlay, the GamePlayController and an animated pedestrian. Every object goes
 * through Obj, whose GameObject constructor appends it to Engine.objects, so creation order is the
 * order in which Find and FindGameObjectWithTag search. All of it exists before the next frame, so
 * each script's Awake and Start see its fields already set.
 */
using System.Linq;
using PopulationEngine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code, with the objects, names, tags, colliders and prefabs that the
/// scripts' fields, Find calls and GetChild indexes expect. "Main Menu" is not in this project and
/// stays empty.
/// </summary>
public static class Scenes
{
    /// <summary>The children of each story level in order; child 0 is where the level starts.</summary>
    public static readonly string[][] LevelChildren =
    {
        new[] { "pickup", "destination" },
        new[] { "pickup", "destination", "Final" },
        new[] { "pickup", "destination", "Final" },
        new[] { "pickup", "destination", "belonging" },
        new[] { "pickup", "destination", "destination", "Final" },
        new[] { "point", "pickup", "destination", "destination", "Final" },
        new[] { "point", "pickup", "destination", "Final", "belonging", "belonging (2)" },
        new[] { "point", "pickup", "Final" },
        new[] { "point", "pickup", "destination", "destination", "Final", "belonging", "belonging (2)" },
        new[] { "point", "pickup", "destination", "destination", "destination", "Final", "belonging", "belonging (2)" },
    };

    /// <summary>
    /// Any other name, such as "Main Menu", matches neither test, so the scene that Engine.Load has
    /// just cleared stays empty.
    /// </summary>
    public static void Build(string name)
    {
        if (name == "Level Selection") LevelSelection();
        if (name == "Game Play") GamePlayScene();
    }

    /// <summary>
    /// The parent is set before the position, so position is taken as a world position: with a
    /// parent at (100, 0, 0), position (0, 0, 200) stores localPosition (-100, 0, 200). An inactive
    /// object hides its whole subtree, since activeInHierarchy checks each parent.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true, Vector3 position = default)
    {
        var made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.transform.position = position;
        made.SetActive(active);
        return made;
    }

    static Text Label(string name, GameObject parent, bool active = true) => Obj(name, parent, active).AddComponent<Text>();

    /// <summary>
    /// Names count from 1 and x steps by 100: Row("Level", 10, ...) gives "Level 1" at x = 100 up
    /// to "Level 10" at x = 1000.
    /// </summary>
    static GameObject[] Row(string name, int count, GameObject parent, bool active = true) =>
        Enumerable.Range(1, count).Select(i => Obj(name + " " + i, parent, active, new Vector3(100 * i, 0, 0))).ToArray();

    static void LevelSelection()
    {
        var canvas = Obj("Canvas");
        var modes = Obj("Mode Panel", canvas);
        Obj("Story Mode", modes);
        Obj("Challenge Mode", modes);
        var levelList = Obj("Level List", canvas, false);
        var levelButtons = Row("Level", 10, levelList);
        var information = Obj("Level Information", canvas, false);
        var garage = Obj("Garage", canvas);
        var vehicles = Row("Vehicle Button", 3, garage);
        var buy = Obj("Buy", garage, false);
        var loading = Obj("Loading", canvas, false);
        Obj("Loading Bar", loading).AddComponent<Image>().fillAmount = 0;
        var earnedCash = Obj("Earned Cash", garage);
        earnedCash.AddComponent<Animator>();
        var clickSound = Obj("Click Sound");
        clickSound.AddComponent<AudioSource>();

        var manager = Obj("Level Selection Manager").AddComponent<LevelSelectionManager>();
        manager.loadingImage = loading;
        manager.car = Obj("Loading Car", loading, true, new Vector3(0, 25, 0));
        manager.clickSound = clickSound;
        manager.levelSelection = levelList;
        manager.levelInformation = information;
        manager.modeNextBtn = Obj("Mode Next", modes, false);
        // Substring(6) drops the six characters of "Level ", so button "Level 3" gets child "Lock
        // 3"; it relies on the names Row gives above.
        manager.locks = levelButtons.Select(button => Obj("Lock " + button.name.Substring(6), button)).ToArray();
        manager.levelNumber = Label("Level Number", information);
        manager.time = Label("Level Time", information);
        manager.cash = Label("Level Cash", information);
        manager.objective1 = Label("Objective 1", information);
        manager.objective2 = Label("Objective 2", information);
        manager.objective3 = Label("Objective 3", information);
        manager.obj = manager.objective3.gameObject;
        manager.levelImages = Row("Level Image", 10, information, false);
        manager.vahicle1 = vehicles[0];
        manager.vahicle2 = vehicles[1];
        manager.vahicle3 = vehicles[2];
        // Only the second and third vehicle buttons carry a lock child; the first car has none.
        manager.l1 = Obj("Car 2 Lock", vehicles[1]);
        manager.l2 = Obj("Car 3 Lock", vehicles[2]);
        manager.car1 = Obj("Car 1", garage);
        manager.car2 = Obj("Car 2", garage, false);
        manager.car3 = Obj("Car 3", garage, false);
        manager.info1 = Obj("Car 1 Info", garage);
        manager.info2 = Obj("Car 2 Info", garage, false);
        manager.info3 = Obj("Car 3 Info", garage, false);
        manager.buyBtn = buy;
        manager.requiredCash = Label("Required Cash", buy);
        manager.totalCash = Label("Total Cash", garage);
        manager.NotHaveCash = Obj("Not Enough Cash", garage, false);
        manager.earnedCash = earnedCash;
    }

    static void GamePlayScene()
    {
        var canvas = Obj("Canvas");
        var time = Label("Time", canvas);
        var totalAmount = Label("Total Amount", canvas);
        // CashManager sits on the Total Amount label, where its GetComponent<Text> finds the text
        // it counts on.
        totalAmount.gameObject.AddComponent<CashManager>();
        var thisRide = Label("This Ride", canvas);
        var customerTimer = Label("Customer Timer", canvas, false);
        var fade = Obj("Fade", canvas, false);
        fade.AddComponent<Image>();
        var summary = Obj("Summary Panel", canvas, false);

        var controllerObject = Obj("Game Play Controller");
        controllerObject.AddComponent<AudioSource>();
        // The names RCCCamera and IndicationArrow are the ones Host.Drive and Host.Screen look up.
        var camera = Obj("RCCCamera");
        camera.AddComponent<RCC_Camera>();
        camera.AddComponent<AudioListener>();
        camera.AddComponent<AudioSource>().Play();
        Obj("IndicationArrow", null, true, new Vector3(0, 10, 0)).AddComponent<DirectionArrow>();
        Obj("dropPassengerSpawnPoint", null, true, new Vector3(0, 0, -50));
        Obj("points", null, true, new Vector3(0, 0, -100));

        // Each set is four objects, such as "Passenger 1" to "Passenger 4", with the tag and an
        // Animator. Engine.Prefab takes them out of Engine.objects, so no frame runs them and no
        // Find sees them; only Instantiate's copies join the scene.
        GameObject[] Prefabs(string name, string tag) => Enumerable.Range(1, 4).Select(i =>
        {
            var prefab = Obj(name + " " + i);
            prefab.tag = tag;
            prefab.AddComponent<Animator>();
            return Engine.Prefab(prefab);
        }).ToArray();
        var passengers = Prefabs("Passenger", "Passengers");
        var dropPassengers = Prefabs("Dropped Passenger", "Droped");

        var storyPoints = Obj("Story Mode Points");
        // Each level root starts hidden; inside it only child 0 and any "belonging" prop start
        // active, at x = 100 * index and z = 200. For level 4 that is pickup at (0, 0, 200)
        // active, destination at (100, 0, 200) hidden and belonging at (200, 0, 200) active.
        var levels = Enumerable.Range(0, 10).Select(level =>
        {
            var root = Obj("Level " + (level + 1), storyPoints, false);
            for (int i = 0; i < LevelChildren[level].Length; i++)
            {
                string name = LevelChildren[level][i];
                bool prop = name.StartsWith("belonging");
                var child = Obj(name, root, i == 0 || prop, new Vector3(100 * i, 0, 200));
                // pickup stays Untagged and props get no tag; every other child takes its own name
                // as tag, such as "destination", "Final" or "point".
                if (name != "pickup" && !prop) child.tag = name;
                // A 10-unit box counts a car as touching while its position is within 5 units of
                // the child's centre on each axis; props get no box, so driving onto them starts
                // no contact.
                if (!prop) child.AddComponent<BoxCollider>().size = new Vector3(10, 10, 10);
            }
            return root;
        }).ToArray();
        var challengePoints = Obj("Challenge Mode Points");
        var points = Row("Challenge Point", 6, challengePoints);
        foreach (var point in points) point.AddComponent<BoxCollider>().size = new Vector3(10, 10, 10);

        var cars = Enumerable.Range(1, 3).Select(i => Obj("Car " + i, null, false)).ToArray();
        var props = Obj("Props");
        var kid = Engine.Prefab(Obj("Kid"));
        var kidWithMama = Obj("Kid With Mama", props);
        var femaleWithBag = Obj("Female With Bag", props);
        var dropedFemaleWithBag = Obj("Dropped Female With Bag", props);
        var bag1 = Obj("Bag 1", props, false);
        var bag2 = Obj("Bag 2", props, false);
        var dummyBoxes = Obj("Boxes At Parking", props);
        var family = Obj("Family", props);
        var family2 = Obj("Family 2", props, false);
        var actualBelonging = Obj("Actual Belonging", props, false);
        var dropedBoxes = Row("Dropped Boxes", 3, props, false);
        var rides = Label("Total Rides", summary);
        var earned = Label("Total Earned", summary);
        var average = Label("Average Earned", summary);
        // Twelve seats in one flat array, four built as children of each hidden car; the same
        // names repeat under each car.
        var seats = cars.SelectMany(car => Row("Seated Passenger", 4, car, false)).ToArray();
        foreach (var (car, index) in cars.Select((car, index) => (car, index)))
        {
            // A non-kinematic Rigidbody is what makes Engine test this car against boxes and send
            // OnCollisionEnter to its scripts, GamePlay among them.
            car.AddComponent<Rigidbody>();
            var play = car.AddComponent<GamePlay>();
            play.GameController = controllerObject;
            play.fadeImage = fade;
            play.femaleWithBag = femaleWithBag;
            play.dropedFemaleWithBag = dropedFemaleWithBag;
            play.bag1 = bag1;
            play.bag2 = bag2;
            play.kidWithMama = kidWithMama;
            play.kid = kid;
            play.dummyBoxesAtParking = dummyBoxes;
            play.family = family;
            play.family2 = family2;
            play.actualBelonging = actualBelonging;
            play.points = points;
            play.passengers = passengers;
            // Skip(4 * index).Take(4) gives each car its own four seats: car index 1 takes entries
            // 4 to 7, the Seated Passenger children of "Car 2".
            play.sittedPassengers = seats.Skip(4 * index).Take(4).ToArray();
            play.dropPassengers = dropPassengers;
            play.levels = levels;
            play.boxes = Row("Box", 6, car, false);
            play.dropedBoxes = dropedBoxes;
            play.customerTimer = customerTimer;
            play.totalAmountText = totalAmount;
            play.thisRideAmountText = thisRide;
            play.totalRidesSum = rides;
            play.TotalEarnedSum = earned;
            play.AvgEarnedSum = average;
        }

        var controller = controllerObject.AddComponent<GamePlayController>();
        controller.pausePanel = Obj("Pause Panel", canvas, false);
        controller.levelCompletePanel = Obj("Level Complete Panel", canvas, false);
        controller.levelFailedPanel = Obj("Level Failed Panel", canvas, false);
        controller.summaryPanel = summary;
        controller.userTimer = Obj("Customer Icon", canvas, false);
        controller.textTimer = customerTimer.gameObject;
        controller.enjoying = Obj("Enjoying Prompt", canvas, false);
        controller.base1 = Obj("Base");
        controller.storyModePoints = storyPoints;
        controller.challengeModePoints = challengePoints;
        controller.levels = levels;
        controller.Cars = cars;
        controller.sittedPassengers = seats;
        controller.time = time;

        // Nothing here adds an Animator directly; the GetComponent<Animator> below finds one only
        // if adding NPCMotor or IKControl brought it in through a RequireComponent attribute.
        var pedestrian = Obj("Pedestrian", null, true, new Vector3(30, 0, 30));
        pedestrian.AddComponent<NPCMotor>();
        var ik = pedestrian.AddComponent<IKControl>();
        ik.ikActive = true;
        // Clamp keeps the index in 1 to 3 before the minus one: carIndex 0 looks at Car 1, and 5
        // looks at Car 3.
        ik.lookObj = cars[System.Math.Clamp(GameConstants.carIndex, 1, 3) - 1].transform;
        // The bag's world (31, 1, 30) under the pedestrian at (30, 0, 30) gives it localPosition
        // (1, 1, 0).
        ik.rightHandObj = Obj("Shopping Bag", pedestrian, true, new Vector3(31, 1, 30)).transform;
        var states = pedestrian.GetComponent<Animator>().states;
        // Idle has no state behaviours and Wave has one MotionControlbehavior, so "play Pedestrian
        // Wave" calls its OnStateEnter, and a later play of another state calls its OnStateExit.
        states["Idle"] = new StateMachineBehaviour[0];
        states["Wave"] = new StateMachineBehaviour[] { new MotionControlbehavior() };
    }
}
