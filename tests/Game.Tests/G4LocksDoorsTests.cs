/*
 * HouseWorld assembles the house once per test: a player, one camera object carrying both PickRay
 * and DoorRay, a PlayerStatus, a WindowJumping with two landing points, and a HandlePuzzles whose
 * public fields are filled by reflection with fresh objects and given the named animation clips
 * the assertions look for. The tests drive it through four helpers. Spot places a box collider at
 * a new spot, Hold puts one H_ hand model in view as the carried item, and Use aims the camera at
 * a spot and taps E between single frames. State reads a HandlePuzzles field by name. A typical
 * test calls Hold before Use, because the rays act on whichever H_ object is active when E is
 * handled, and then checks the HandlePuzzles fields, the hint text or the objects' names and
 * layers.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The house as the game scene holds it for the lock, door and escape jobs: the player with the
    /// interaction rays (PickRay, DoorRay) and a model in hand for every item, HandlePuzzles with
    /// the parts its Update and the locks move, the hint text, and the window jump.
    /// </summary>
    public abstract class HouseWorld : World
    {
        protected readonly GameObject Player;
        protected readonly PickRay Ray;
        protected readonly DoorRay Doors;
        protected readonly HandlePuzzles HP;
        protected readonly PlayerStatus PS;
        protected readonly WindowJumping WJ;
        protected readonly TMP_Text Need;
        /// <summary>
        /// Counts Spot calls. Each spot is placed 4 m further along x than the one before, so the
        /// first lands at x = 4 and the second at x = 8.
        /// </summary>
        int spots;

        protected HouseWorld()
        {
            // Paused.IsPaused is static, so it is set explicitly here and does not depend on what
            // an earlier test left behind.
            Paused.IsPaused = false;
            // Every test starts at game version 8; FrontDoor_IsFree overwrites it per case,
            // including one case with version 2.
            PlayerPrefs.SetInt("CURVERSION", 8);
            Player = Obj("Player", tag: "Player");
            Player.AddComponent<CharacterController>();
            Player.AddComponent<FallingHolder>();
            var crouch = Player.AddComponent<CrouchHolder>();
            crouch.Anim = Player.AddComponent<Animation>();
            PS = Make<PlayerStatus>("GameManager");
            PS.Player = Player;
            WJ = Make<WindowJumping>("WindowJumping");
            WJ.Player = Player.transform;
            WJ.FrontAreaPos = Obj("FrontAreaPos", new Vector3(0, 0, -30)).transform;
            WJ.BackAreaPos = Obj("BackAreaPos", new Vector3(0, 0, -20)).transform;

            // Both rays live on this one "PlayerCam" object, child of the player, so Look moves
            // and turns them together without moving the player itself.
            Ray = Make<PickRay>("PlayerCam", parent: Player.transform);
            Ray.gameObject.AddComponent<AudioSource>();
            // All layers are included, and the 3 m reach is more than the 1.5 m that Look puts
            // between camera and target.
            Ray.RaycastDis = 3f; Ray.RaycastCheckItemDis = 1f; Ray.LayersIncluded = ~0;
            // The SmallDoor test fires the remote by tapping Mouse0, the shoot key set here.
            Ray.MainInteract = KeyCode.E; Ray.DropKey = KeyCode.G; Ray.ShootKey = KeyCode.Mouse0;
            Ray.Ring = Obj("EButtonPick"); Ray.Drop1 = Obj("DropButton"); Ray.T_HighlightItem = Obj("ItemName");
            Ray.T_NeedShit = Obj("NeedText");
            Ray.T_NeedShit.AddComponent<TextManager>();
            Need = Ray.T_NeedShit.AddComponent<TextMeshProUGUI>();
            // The hint starts hidden, so a test can tell from activeSelf whether a wrong-item use
            // showed it.
            Ray.T_NeedShit.SetActive(false);
            // Every public PickRay field whose name starts with "H_" gets an inactive child object
            // named after the field; these are the hand models Hold switches between, and Hold
            // casts them back to GameObject.
            foreach (var f in typeof(PickRay).GetFields().Where(f => f.Name.StartsWith("H_")))
                f.SetValue(Ray, Obj(f.Name, parent: Ray.transform, active: false));
            Ray.Player = Player; Ray.PlayerStatus = PS; Ray.WJ = WJ;

            // DoorRay gets the same reach and interact key as PickRay and a reference to it, so
            // one E tap is seen by both rays.
            Doors = Ray.gameObject.AddComponent<DoorRay>();
            Doors.RaycastDis = 3f; Doors.InteractKey = KeyCode.E; Doors.Ring = Obj("EButtonDoor");
            Doors.Player = Player; Doors.PickRay = Ray; Doors.PlayerStatus = PS; Doors.WJ = WJ;

            HP = Make<HandlePuzzles>("Puzzles");
            Ray.HP = HP; HP.Ray = Ray;
            HP.Days = Make<Days>("Days");
            // Days exists so HandlePuzzles has one to refer to, but is disabled so its Update does
            // not run in these tests.
            HP.Days.enabled = false;
            // Objects in this list start active; those in the next call start inactive. Wire picks
            // the component type from each field's declared type.
            Wire(HP, true, "L1", "L2", "LightPC", "LightRemote", "Barb", "Barbwire", "Hink", "WinchHandleThere", "WheelHold", "Fan",
                "FuelMeterUI", "FillSound", "SoundEffectWinch", "NoiseObj", "PlankDoor", "Cable1", "Cable2", "Cable1B", "Cable2B",
                "Noise_PliersDoor", "HanglockDoor", "HangBom", "CodePad", "CodeLock", "BatteryPlaced", "BatteryAnim", "BatterySpak",
                "HatchSpiderCellar", "SafeDoorAnim", "PadlockRusty", "IronDoors", "HangLockPort", "CarTrunk", "LekhusPadlock",
                "LekhusDoor", "DoorPanel", "HandleIn", "HandleOut", "SoundEffectRemote", "SmallDoor", "TriggerPlanks", "HighlightPL",
                "PlankPL", "TriggerLeave", "FuelTank", "CarBatteryInPlace", "Noise_CarBattery", "EnginePartPlace", "Noise_Engine",
                "PlacedSparkplug", "Noise_Spark", "GaragePort", "AudioGP");
            Wire(HP, false, "Pic1", "Pic2", "Pic3", "Pic4", "Cogwheel1", "Cogwheel2", "P1", "P2", "P3");
            // The first hammer hit on the front-door plank is expected to make this body
            // non-kinematic, and the second to remove the HingeJoint.
            HP.PlankDoor.AddComponent<Rigidbody>().isKinematic = true;
            HP.PlankDoor.AddComponent<HingeJoint>();
            // These four bodies start kinematic; the padlock step of the front-door test expects
            // HanglockDoor's body to turn dynamic.
            foreach (var rb in new[] { HP.HanglockDoor, HP.HangBom, HP.CodePad, HP.LekhusPadlock })
                rb.AddComponent<Rigidbody>().isKinematic = true;
            // PadlockRusty's field is a Rigidbody, so Wire has already added one and only the
            // kinematic flag is set here.
            HP.PadlockRusty.isKinematic = true;
            HP.SafeDoorAnim.AddComponent<AudioSource>();
            HP.FillSound.AddComponent<AudioSource>();
            // FuelTank and GaragePort are Animation fields (the tests call IsPlaying on them), so
            // Clips finds the Animation Wire added and puts the clips on it.
            Clips(HP.FuelTank.gameObject, "tanklockOpen", "tanklockClose");
            Clips(HP.GaragePort.gameObject, "garageportOpen");
            Clips(HP.SafeDoorAnim, "safeDoorOpen");
            Clips(HP.DoorPanel, "OpenCoilDoor");
            Clips(HP.CodeLock, "DlockAnim");
            Clips(HP.BatterySpak.gameObject, "BattSpakNotOK", "BattSpakOK");
            Clips(HP.BatteryAnim.gameObject, "BatteryLockOpen");
            Clips(HP.HatchSpiderCellar.gameObject, "luckaVRopen");
            Clips(HP.IronDoors.gameObject, "openIrondoors", "RotateSpinLock", "cutChain");
        }

        /// <summary>Gives each named field its own new object, as the scene wires it: the GameObject, or
        /// an object holding the field's component type.</summary>
        protected static void Wire(object owner, bool active, params string[] fields)
        {
            // Each name must be a public field of the owner's type; for any other name GetField
            // returns null and SetValue throws.
            foreach (var name in fields)
            {
                var f = owner.GetType().GetField(name);
                var go = Obj(name, active: active);
                // Renderer cannot be added directly, so a MeshRenderer stands in. L2 is such a
                // field, and the front-door test reads HP.L2.material.color.
                f.SetValue(owner, f.FieldType == typeof(GameObject) ? go
                    : go.AddComponent(f.FieldType == typeof(Renderer) ? typeof(MeshRenderer) : f.FieldType));
            }
        }

        /// <summary>
        /// Hides World.Obj inside this class and its subclasses, adding the active flag; calls with
        /// named arguments such as tag: or parent: bind to this overload.
        /// </summary>
        protected static GameObject Obj(string name, Vector3 position = default, string tag = null, Transform parent = null, bool active = true)
        {
            var go = World.Obj(name, position, tag, parent);
            go.SetActive(active);
            return go;
        }

        /// <summary>An Animation on the object holding clips of these names, one second long.</summary>
        protected static Animation Clips(GameObject go, params string[] names)
        {
            // Reuses an Animation already on the object, so repeated calls add clips to one
            // component. Each clip is registered under its own name, which is what IsPlaying and
            // GetClip look up.
            var anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
            foreach (var n in names) anim.AddClip(new AnimationClip { name = n, length = 1f }, n);
            return anim;
        }

        /// <summary>A solid object the rays can hit, each in its own place in the house.</summary>
        protected GameObject Spot(string name)
        {
            // Pre-increment makes the first spot (4, 1, 10). The 4 m gap keeps the unit-sized
            // boxes apart, so a ray aimed at one spot does not hit another.
            var go = Obj(name, new Vector3(4 * ++spots, 1, 10));
            go.AddComponent<BoxCollider>();
            return go;
        }

        /// <summary>The player turns to face the object from a step away.</summary>
        protected void Look(GameObject target)
        {
            // The camera stands 1.5 m short of the target along z and faces +z with identity
            // rotation, so its forward ray meets the target's box.
            Ray.transform.position = target.transform.position - new Vector3(0, 0, 1.5f);
            Ray.transform.rotation = Quaternion.identity;
        }

        /// <summary>Looks at the object, then presses the interact key (E) as the ring shows.</summary>
        protected void Use(GameObject target)
        {
            Look(target);
            // One frame lets the rays register the target before E is tapped, and the next frame
            // lets the tap be handled.
            Frames(1);
            Input.Tap(KeyCode.E);
            Frames(1);
        }

        /// <summary>Takes the item in hand, the others out of it.</summary>
        protected GameObject Hold(string item)
        {
            // All hand models are hidden first, so exactly one is active. Showing Drop1 gives
            // PickRay the look of an item being carried.
            foreach (var f in typeof(PickRay).GetFields().Where(f => f.Name.StartsWith("H_"))) ((GameObject)f.GetValue(Ray)).SetActive(false);
            var held = (GameObject)typeof(PickRay).GetField(item).GetValue(Ray);
            held.SetActive(true);
            Ray.Drop1.SetActive(true);
            return held;
        }

        /// <summary>
        /// Returns the field's value boxed; callers cast it, as with (bool)State(flag).
        /// </summary>
        protected object State(string field) => typeof(HandlePuzzles).GetField(field).GetValue(HP);
    }

    /// <summary>G4: a held item used on its lock or spot, doors and hatches opened, planks broken, the
    /// window jumped through.</summary>
    public class G4LocksDoorsTests : HouseWorld
    {
        [Fact]
        public void FrontDoorLocks_UsedWithTheirItems_FreeTheFrontDoor()
        {
            // At difficulty 1 the padlock alone does not free the door; the code lock does.
            PlayerPrefs.SetInt("Diff", 1);
            GameObject plank = Spot("PlankFrontDoor"), cable = Spot("Cable"), cable2 = Spot("Cable2"),
                padlock = Spot("HangLock"), code = Spot("DigitalPadlock");

            Hold("H_HA");
            Use(plank);
            // The first hammer hit counts 1 and unfreezes the plank door; the second counts 2 and
            // removes its hinge.
            Assert.Equal(1f, HP.PlankHit);
            Assert.False(HP.PlankDoor.GetComponent<Rigidbody>().isKinematic);
            Use(plank);
            Assert.Equal(2f, HP.PlankHit);
            Assert.Null(HP.PlankDoor.GetComponent<HingeJoint>());

            Hold("H_CP");
            Use(cable);
            Use(cable2);
            Assert.True(HP.CutWire1 && HP.CutWire2);
            Assert.False(HP.Cable1.activeSelf);
            // Once both cables are cut, the first cable is hidden and light L2 turns green.
            Assert.Equal(new Color(0, 1, 0, 1), HP.L2.material.color);

            Hold("H_PK");
            Use(padlock);
            Assert.False(HP.HanglockDoor.GetComponent<Rigidbody>().isKinematic);
            Assert.False(HP.IsDoorFree);

            Hold("H_CO");
            Use(code);
            // An extra frame passes before UsedCode, the lock animation and IsDoorFree are
            // checked.
            Frames(1);
            Assert.True(HP.UsedCode);
            Assert.True(HP.CodeLock.GetComponent<Animation>().IsPlaying("DlockAnim"));
            Assert.True(HP.IsDoorFree);
            NoErrors();
        }

        [Fact]
        public void Car_RepairedPartByPart_AndTheGarageOpened()
        {
            GameObject battery = Spot("CarBatteryCollider"), engine = Spot("EnginePartCollider"), plug = Spot("SparkplugCable"),
                tank = Spot("FuelTankCollider"), portLock = Spot("HangLockGarage"), port = Spot("GarageportOpen");
            // The car sits far back at z = -50, away from the spots the rays aim at.
            var car = Make<CarEscape>("Car", new Vector3(0, 0, -50));
            car.Puzzles = HP; car.PlayerStatus = PS;

            Hold("H_CB");
            Use(battery);
            Hold("H_EP");
            Use(engine);
            Hold("H_WR");
            // Each screw point is a new Spot, and after six wrench uses SkruvEngine reads 6.
            for (int i = 0; i < 6; i++) Use(Spot("EngineScrewPoint"));
            Hold("H_SP");
            Use(plug);
            Assert.True(HP.PlacedCarBattery && HP.CarBatteryInPlace.activeSelf && HP.PlacedEnginePart && HP.usedSparkPlug);
            Assert.Equal(6f, HP.SkruvEngine);
            Assert.False(engine.GetComponent<BoxCollider>().enabled);
            // The spark plug cable object is destroyed, and a destroyed Unity object compares
            // equal to null.
            Assert.True(plug == null);

            Use(port);
            // Using the garage port before its padlock only writes the hint "It's locked".
            Assert.Equal("It's locked", Need.text);
            Hold("H_PK");
            Use(portLock);
            Use(port);
            Assert.True(HP.openedPort && HP.GaragePort.IsPlaying("garageportOpen"));

            Hold("H_GAS");
            // Holding E at the tank for 5 s is expected to fill the meter to about half, so about
            // 0.1 per second. Releasing E stops the fill sound, and another 5.2 s fills the tank
            // and plays tanklockClose.
            Look(tank);
            Input.SetKey(KeyCode.E, true);
            Seconds(5f);
            Input.SetKey(KeyCode.E, false);
            Frames(1);
            Assert.True(HP.OpenedTank && !HP.FillSound.activeSelf);
            Assert.InRange(HP.FuelMeter, 0.45f, 0.55f);
            Input.SetKey(KeyCode.E, true);
            Seconds(5.2f);
            Assert.True(HP.TankFuelled);
            Assert.True(HP.FuelTank.IsPlaying("tanklockClose"));
            Input.SetKey(KeyCode.E, false);

            // With the player marked as in the car and an Escapes present, one frame should start
            // the car moving.
            PS.InCar = true;
            car.Escapes = Make<Escapes>("Escapes");
            Frames(1);
            Assert.True(car.CarMoving);
            NoErrors();
        }

        [Theory]
        [InlineData("PlankFrontDoor", "H_CP", "I need a hammer")]
        [InlineData("PlankaOH", "H_PK", "I need a hammer")]
        [InlineData("HangLock", "H_HA", "I need a padlock key")]
        [InlineData("DigitalPadlock", "H_PK", "I need a padlock code")]
        [InlineData("Cable", "H_HA", "I need cutting pliers")]
        [InlineData("BatteryLockFrontDoor", "H_HA", "I need a battery")]
        [InlineData("HatchSpiderCellarClosed", "H_PK", "I need a spider key")]
        [InlineData("SafeDoor", "H_PK", "I need a safe key")]
        [InlineData("ElectricCoilDoor", "H_SK", "I need a cabinet key")]
        [InlineData("_Highlight-Plank", "H_HA", "Maybe I can use a plank")]
        [InlineData("LockedLucka", "H_HA", "Maybe I can put some weight on the weight plate")]
        public void LockWithoutItsItem_SaysWhatIsNeeded_AndStaysShut(string lockName, string wrongItem, string text)
        {
            var spot = Spot(lockName);
            var held = Hold(wrongItem);
            Frames(1);
            // Snapshots every bool field of HandlePuzzles before the use; the later comparison
            // shows that no puzzle flag changed.
            var before = typeof(HandlePuzzles).GetFields().Where(f => f.FieldType == typeof(bool)).Select(f => f.GetValue(HP)).ToArray();

            Use(spot);

            Assert.True(Ray.T_NeedShit.activeSelf);
            Assert.Equal(text, Need.text);
            Assert.Equal(before, typeof(HandlePuzzles).GetFields().Where(f => f.FieldType == typeof(bool)).Select(f => f.GetValue(HP)).ToArray());
            Assert.True(held.activeSelf);
            // The lock keeps its name, so no rename into an opened state took place.
            Assert.Equal(lockName, spot.name);
            NoErrors();
        }

        [Theory]
        [InlineData("HatchSpiderCellarClosed", "H_SPIDERK", "SpiderCellarDone", true)]
        [InlineData("BatteryLockFrontDoor", "H_BA", "UsedBattery", true)]
        [InlineData("PadlockSpiderCellar", "H_RPK", "UsedRustyPadlock", true)]
        [InlineData("ironDoorLock", "H_WS", "PlacedStick", true)]
        [InlineData("SafeDoor", "H_SK", "UsedSafeKey", false)]
        [InlineData("ChainCutCollider", "H_CC", "UsedChainCutter", false)]
        [InlineData("HangLockGarage", "H_PK", "usedPadlockForPort", false)]
        [InlineData("BakluckaLocked", "H_CK", "UsedCarKey", false)]
        [InlineData("PlayHousePadlock", "H_PLAYK", "usedPlayhouseKey", false)]
        [InlineData("ElectricCoilDoor", "H_EK", "usedElecKey", false)]
        public void ItemOnItsLock_OpensIt_UsedUpOrKept(string lockName, string item, string flag, bool usedUp)
        {
            var spot = Spot(lockName);
            var held = Hold(item);

            Use(spot);

            Assert.True((bool)State(flag));
            // A used-up item is hidden from the hand; a kept one stays active.
            Assert.Equal(!usedUp, held.activeSelf);
            Assert.False(Ray.Ring.activeSelf);
            Assert.False(Ray.T_NeedShit.activeSelf);
            NoErrors();
        }

        /// <summary>
        /// Columns: game version, difficulty, extra-locks setting, plank hits, code used, battery
        /// used, extreme lock opened, and whether the door is expected to be free. For example,
        /// difficulty 0 with two plank hits and nothing else is free, while one plank hit is not,
        /// even with all the other locks open.
        /// </summary>
        [Theory]
        [InlineData(8, 0, 0, 2, false, false, false, true)]
        [InlineData(8, 0, 0, 1, true, true, true, false)]
        [InlineData(8, 1, 0, 2, false, true, true, false)]
        [InlineData(8, 1, 0, 2, true, false, false, true)]
        [InlineData(8, 2, 0, 2, true, false, true, false)]
        [InlineData(8, 2, 0, 2, true, true, false, true)]
        [InlineData(8, 3, 0, 2, true, true, false, false)]
        [InlineData(8, 5, 0, 2, true, true, true, true)]
        [InlineData(8, 0, 1, 2, true, true, false, false)]
        [InlineData(2, 4, 1, 2, true, false, false, true)]
        [InlineData(8, 6, 0, 2, true, true, true, false)]
        public void FrontDoor_IsFree_OnlyWithTheLocksItsDifficultyNeeds(int version, int diff, int extraLocks, float plankHits,
            bool code, bool battery, bool extremeLock, bool free)
        {
            PlayerPrefs.SetInt("CURVERSION", version);
            PlayerPrefs.SetInt("Diff", diff);
            PlayerPrefs.SetInt("EL", extraLocks);
            HP.PlankHit = plankHits;
            // The padlock and both wires count as done in every case, so only the varied locks
            // decide.
            HP.UsedPadlockKey = HP.CutWire1 = HP.CutWire2 = true;
            HP.UsedCode = code; HP.UsedBattery = battery; HP.OpenedExLock = extremeLock;

            // Two frames pass before IsDoorFree is read.
            Frames(2);

            Assert.Equal(free, HP.IsDoorFree);
        }

        /// <summary>
        /// Repeated names in the list still give separate spots at separate places, one per screw.
        /// </summary>
        [Theory]
        [InlineData("ScrewsSpiderCellar,ScrewsSpiderCellar,ScrewsSpiderCellar,ScrewsSpiderCellar", "ScrewPlattaSpiderCellar")]
        [InlineData("SkruvSpakBox,SkruvSpakBox,SkruvSpakBox,SkruvSpakBox", "PanelSwitch")]
        [InlineData("ScrewOldHouse,ScrewOldHouse2", "MetalRust")]
        public void Screws_AllTurnedWithTheScrewdriver_DropTheirPlate(string screws, string plate)
        {
            Wire(HP, true, plate);
            // The plate field may hold a component or a GameObject, so its object is taken either
            // way.
            var part = State(plate) is Component c ? c.gameObject : (GameObject)State(plate);
            Clips(part, "skruvLucka");
            part.AddComponent<Rigidbody>().isKinematic = true;
            var spots = screws.Split(',').Select(Spot).ToArray();
            Hold("H_HA");
            // A hammer on a screw gives the screwdriver hint before the screwdriver is taken.
            Use(spots[0]);
            Assert.Equal("I need a screwdriver", Need.text);
            Hold("H_SD");

            foreach (var screw in spots) Use(screw);
            Seconds(1.2f);

            // Only the spider-cellar plate stays kinematic and plays skruvLucka; the other plates
            // turn dynamic instead.
            Assert.True(part.GetComponent<Rigidbody>().isKinematic == (plate == "ScrewPlattaSpiderCellar"));
            Assert.Equal(plate == "ScrewPlattaSpiderCellar", part.GetComponent<Animation>().IsPlaying("skruvLucka"));
            Assert.True(part.activeSelf);
            // About 8 s after the last screw every plate has been switched off.
            Seconds(7f);
            Assert.False(part.activeSelf);
            NoErrors();
        }

        [Fact]
        public void Door_OpensAndClosesWithTheInteractKey()
        {
            var door = Spot("Innerdoor");
            var stuff = door.AddComponent<AnimatedStuff>();
            stuff.AnimatedObject = Clips(door, "InnerdoorOpen", "InnerdoorClose");
            stuff.OpenAnimation = stuff.AnimatedObject.GetClip("InnerdoorOpen");
            stuff.CloseAnimation = stuff.AnimatedObject.GetClip("InnerdoorClose");
            stuff.OpenName = "Innerdoor2"; stuff.ClosedName = "Innerdoor";

            // While opening, the door is renamed "ProcessState" and put on the Door layer; a
            // second use during that time does not interrupt the open clip.
            Use(door);
            Assert.True(stuff.AnimatedObject.IsPlaying("InnerdoorOpen"));
            Assert.Equal("ProcessState", door.name);
            Assert.Equal(LayerMask.NameToLayer("Door"), door.layer);
            Use(door);
            Assert.True(stuff.AnimatedObject.IsPlaying("InnerdoorOpen"));
            Seconds(0.5f);
            // Half a second later it carries OpenName and the Non-Ground layer.
            Assert.Equal("Innerdoor2", door.name);
            Assert.Equal(LayerMask.NameToLayer("Non-Ground"), door.layer);

            Use(door);
            Assert.True(stuff.AnimatedObject.IsPlaying("InnerdoorClose"));
            Seconds(0.6f);
            Assert.Equal("Innerdoor", door.name);
            NoErrors();
        }

        [Fact]
        public void SmallDoor_ShakesLocked_UntilTheRemoteOpensIt()
        {
            var door = HP.SmallDoor;
            door.name = "SmallDoorRemote";
            door.transform.position = new Vector3(-4, 1, 10);
            door.AddComponent<BoxCollider>();
            door.AddComponent<AudioSource>();
            var stuff = door.AddComponent<AnimatedStuff>();
            stuff.AnimatedObject = Clips(door, "SmallDoorLocked", "SmallDoorOpen");
            stuff.OpenAnimation = stuff.AnimatedObject.GetClip("SmallDoorOpen");
            stuff.OpenName = "SmallDoor2";

            // While locked, the small door only plays its shake clip and keeps its name.
            Use(door);
            Assert.True(stuff.AnimatedObject.IsPlaying("SmallDoorLocked"));
            Assert.Equal("SmallDoorRemote", door.name);

            Hold("H_RC");
            // IsCloseRemote is set by hand, so the Mouse0 tap counts as using the remote near the
            // door.
            Ray.IsCloseRemote = true;
            Input.Tap(KeyCode.Mouse0);
            Frames(1);
            Assert.True(HP.usedRemote && HP.HandleOut.activeSelf && !HP.HandleIn.activeSelf);
            Assert.Equal("SmallDoor", door.name);

            Seconds(1f);
            Use(door);
            Assert.True(stuff.AnimatedObject.IsPlaying("SmallDoorOpen"));
            Seconds(0.6f);
            Assert.Equal("SmallDoor2", door.name);
            NoErrors();
        }

        [Theory]
        [InlineData("PlankaOH")]
        [InlineData("PlankAttic")]
        public void BoardedPlank_BrokenWithTheHammer_FallsAsAnItem(string name)
        {
            var plank = Spot(name);
            var rb = plank.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            plank.AddComponent<PlankFall>();
            Hold("H_HA");

            // The hammer breaks the plank into a pickable item: dynamic body, Item layer, "Plank"
            // seed data and an outline check. The hammer stays in hand.
            Use(plank);

            Assert.False(rb.isKinematic);
            Assert.Equal("BrokePlank", plank.name);
            Assert.Equal(LayerMask.NameToLayer("Item"), plank.layer);
            Assert.Equal("Plank", plank.GetComponent<ItemSeedData>().itemName);
            Assert.NotNull(plank.GetComponent<OutlineCheck>());
            Assert.True(Ray.H_HA.activeSelf);
            Frames(2);
            NoErrors();
        }

        [Fact]
        public void PlankLaidOverTheBrokenFloor_BridgesIt()
        {
            var gap = Spot("_Highlight-Plank");
            HP.TBF = Make<TriggerBrokeFloor>("BrokenFloor");
            HP.TBF.CollD = Obj("FloorCollider");
            var plank = Hold("H_PL");

            // Laying the plank uses it up, swaps the trigger and highlight for the placed plank,
            // and marks the broken floor as broken.
            Use(gap);

            Assert.True(HP.usedPlank && HP.PlankPL.activeSelf);
            Assert.False(plank.activeSelf || HP.TriggerPlanks.activeSelf || HP.HighlightPL.activeSelf);
            Assert.True(HP.TBF.Broken);
            NoErrors();
        }

        [Fact]
        public void Window_JumpedThroughOutAndBackIn()
        {
            var window = Spot("Window");
            // With a 1 s jump time, 0.5 s in the jump is still running, and 1.1 s in it has ended
            // at the landing point.
            WJ.JumpTime = 1f;

            Use(window);
            Assert.True(WJ.IsJumping);
            Seconds(0.5f);
            Assert.False(Doors.Ring.activeSelf || Ray.Ring.activeSelf);
            Seconds(0.6f);
            Assert.False(WJ.IsJumping);
            Assert.True(WJ.WentOutside);
            // Jumping out lands on FrontAreaPos; jumping back in lands on BackAreaPos.
            Assert.Equal(WJ.FrontAreaPos.position, Player.transform.position);

            Use(window);
            Seconds(1.1f);
            Assert.False(WJ.WentOutside);
            Assert.Equal(WJ.BackAreaPos.position, Player.transform.position);
            NoErrors();
        }

        /// <summary>Q at the window climbs in only the player standing at it; an item lying in the
        /// window does not let a Q pressed elsewhere move him.</summary>
        [Fact]
        public void WindowKey_ClimbsInOnlyThePlayerStandingAtTheWindow()
        {
            WJ.transform.position = new Vector3(0, 1, 10);
            WJ.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            // The hammer box overlaps the window trigger while the player is still at the origin,
            // so the first Q press must leave the player where he is.
            Obj("Hammer", new Vector3(0, 1, 10)).AddComponent<BoxCollider>().size = Vector3.one * 0.3f;
            Frames(1);
            Input.Tap(KeyCode.Q);
            Frames(1);
            Assert.Equal(Vector3.zero, Player.transform.position);

            // Only with the player inside the window's trigger does Q move him to BackAreaPos, and
            // no jump state remains afterwards.
            Player.transform.position = new Vector3(0, 1, 10);
            Frames(1);
            Input.Tap(KeyCode.Q);
            Frames(1);
            Assert.Equal(WJ.BackAreaPos.position, Player.transform.position);
            Assert.False(WJ.IsJumping);
            NoErrors();
        }

        [Fact]
        public void Window_NotJumpedWhileCrouched()
        {
            var window = Spot("Window");
            // A crouched player gets neither a jump nor the door ring.
            Player.GetComponent<CrouchHolder>().IsCrouched = true;

            Use(window);

            Assert.False(WJ.IsJumping);
            Assert.False(Doors.Ring.activeSelf);
        }
    }
}
