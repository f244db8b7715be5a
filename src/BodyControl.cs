/*
 * Runs the dressing-room scene as a Unity MonoBehaviour. Start looks up scene objects, registers
 * two cloth-change callbacks with ClothManager and launches SetupBodyManager. That coroutine waits
 * for both BodyManager instances to start, fills their selectors with demo clothes when g_is_demo
 * is set, and then tells the native side it is ready through ISirenCallObjC. _cur_body always
 * points at the BodyManager that ShowModel made visible; the cloth callbacks, the foot, hand and
 * head fitting and the triangle cutting all act on that body. Each frame Update advances every
 * cloth from ClothManager, and OnGUI draws demo-only buttons that send model and stage changes
 * through ISiren as JSON strings.
 */
using UnityEngine;

// Controler for the whole dressing room

public class BodyControl : MonoBehaviour
{
    // List of stage urls which will be used to test the program
	private string[] _stage_url = {	"file://D:/svn/Assetbundles/stage/01.jpg", 
									"http://www.dressing-demo.example/Tpl/default/scenes/tuya.jpg",
									"assetbundles/stage/StageNew/dansebeijing2",
									"assetbundles/stage/StageNew/hongye",
									"assetbundles/stage/StageNew/hunli",
									"assetbundles/stage/StageNew/lujiazui",
									"assetbundles/stage/StageNew/shuixiang1",
									"assetbundles/stage/StageNew/xiaoqiao",
									"assetbundles/stage/StageNew/yejing",
									"assetbundles/stage/StageNew/jiejing", 
									"assetbundles/stage/StageNew/bangongshi", 
									"assetbundles/stage/StageNew/xishoujian", 
									"assetbundles/stage/StageNew/bangongshi2", 
									"assetbundles/stage/StageNew/wutai", 
									"assetbundles/stage/StageNew/jujia", 
									"assetbundles/stage/StageNew/jingdian", 
									"assetbundles/stage/StageNew/wutai2", 
									"assetbundles/stage/StageNew/jiejing2", 
									"assetbundles/stage/StageNew/xuejing", 
									"assetbundles/stage/StageNew/yejing2"};

	// Variables used to deliver the path for cloth changing, default to be ""
	public static bool g_is_demo = false;
    public static int g_device_type = 1;

	// other clothes path:
	public static string g_demo_cloth_p1_path = "/p1";
	/// <summary>
	/// Each path segment sits between the "assetbundles" prefix and the item's own folder, and its
	/// leading slash acts as the separator. For example, "assetbundles" + "/p2" +
	/// "/female/cloth/..." gives "assetbundles/p2/female/cloth/...". A new value therefore needs a
	/// leading slash and no trailing one. The strings are joined when SetupBodyManager builds each
	/// ClothInfo, so reassigning one of these statics later does not change paths already passed to
	/// the selectors.
	/// </summary>
	public static string g_demo_cloth_p2_path = "/p2";
	public static string g_demo_cloth_p3_path = "/p3";
	public static string g_demo_cloth_p4_path = "/p4";
	public static string g_demo_cloth_p5_path = "/p5";
	public static string g_demo_cloth_p6_path = "/p6";
	public static string g_demo_cloth_p7_path = "/p7";
	public static string g_demo_cloth_p8_path = "/p8";
	public static string g_demo_cloth_p9_path = "/p9";
	public static string g_demo_cloth_p10_path = "/p10";
	public static string g_demo_cloth_p11_path = "/p11";
	public static string g_demo_cloth_p12_path = "/p12";
	public static string g_demo_cloth_p13_path = "/p13";
	public static string g_demo_cloth_p14_path = "/p14";
	public static string g_demo_cloth_p15_path = "/p15";
	public static string g_demo_cloth_p16_path = "/p16";
	public static string g_demo_cloth_p17_path = "/p17";
	public static string g_demo_cloth_p18_path = "/p18";
	public static string g_demo_cloth_p19_path = "/p19";
	/// <summary>
	/// The first entries of the female shirt, lower-garment and shoe lists build their paths from
	/// this segment. Those lists then switch to other segments further down.
	/// </summary>
	public static string g_demo_cloth_p20_path = "/p20";
	public static string g_demo_other_path = "/FaceHairScene_common";

    // Indicate what kind of body used for dressing
	public eModelType _model_type = eModelType.Female;

    // GUI fonts
	public Shader normal_n;
	public Shader normal_n_2;
	/// <summary>
	/// OnGUI chooses among these fonts by BodyManager.g_screen_scale.y. A scale of 2 or more uses
	/// the huge font for labels, boxes and buttons. From 1 up, labels use the mid font and boxes
	/// and buttons the large one. Below 1, all three use the mid font.
	/// </summary>
	public Font _huge_font;
	public Font _large_font;
	public Font _mid_font;
	public Font _small_font;

    // T-stage related
	public Renderer _TShow_renderer = null;
	/// <summary>
	/// SetTShowImage writes a material texture on both this renderer and the door renderer, so both
	/// must be assigned in the inspector before that method is called.
	/// </summary>
	public Renderer _TShow_Door_renderer = null;
	public GameObject _TShow_obj = null;
	/// <summary>
	/// Stays null until the first SetTShowImage call creates it. After that the same Texture2D is
	/// reloaded for every new image and shared by both T-stage renderers.
	/// </summary>
	Texture2D _TShow_texture = null;

    // DressingRoom object
	public GameObject _dressing_room_ui = null;

    // Body Manager references
	private BodyManager  _body_female		    = null;
	/// <summary>
	/// Both managers are found by object name in Start. SetupBodyManager does not touch their
	/// selectors until each one reports IsStarted.
	/// </summary>
	private BodyManager  _body_male 			= null;
	/// <summary>
	/// Holds whichever BodyManager is currently shown and is null until ShowModel runs. The cloth
	/// callbacks, RefreshBody and the demo T-stage button call into it directly. In a non-demo run
	/// SetupBodyManager does not call ShowModel, so ShowModel has to be called from outside before
	/// the first cloth change or T-stage request reaches this component.
	/// </summary>
	public BodyManager	 _cur_body				= null;
    
    // Static reference of the script so we can access it easily
	public static BodyControl Instance		= null;

    // Interface to communicate with Obj-C
	ISiren _siren = null;

    // Stage related
	public GameObject _cur_stage			= null;
	/// <summary>
	/// This is the alternate stage that SetRunMode(1) shows in place of _cur_stage. GameObject.Find
	/// only returns active objects, so this object must be active in the scene when Start runs.
	/// Start then disables it immediately.
	/// </summary>
	private GameObject _cur_stage_changestature = null;

    // Test purpose
	private int _cur_stage_index = 0;

	/// <summary>
	/// Becomes true at the end of SetupBodyManager, after OnUnityInitDone has been sent, in both
	/// demo and non-demo runs. Nothing in this class sets it back to false.
	/// </summary>
	public bool _is_inited;

	/// <summary>
	/// Runs once before the first frame. The lookups come first because every other member
	/// dereferences these fields. If a named object is missing, GameObject.Find returns null and
	/// the next call on it throws. Start then stops before the callbacks are registered and before
	/// the setup coroutine starts.
	/// </summary>
	void Start ()
	{
        // Get information from scene
		_dressing_room_ui = GameObject.Find("DressingRoom");
		// GetComponent is chained directly onto Find. The object named "ISiren" must therefore
		// exist, be active and carry an ISiren component, otherwise Start throws here.
		_siren = GameObject.Find("ISiren").GetComponent<ISiren>();
		_cur_stage = GameObject.Find("CurStage");
		// The reference is taken before the object is disabled. Once SetActive(false) has run,
		// another Find by this name would no longer see it, so this field is the only handle
		// SetRunMode has on it.
		_cur_stage_changestature = GameObject.Find("CurStage_ChangeStature");
		_cur_stage_changestature.SetActive(false);

		// The two BodyManager components are fetched here, but their own start-up may not be
		// complete yet. SetupBodyManager therefore polls IsStarted instead of using them straight
		// away.
		_body_female = GameObject.Find("BodyManager_female").GetComponent<BodyManager>();
		_body_male = GameObject.Find("BodyManager_male").GetComponent<BodyManager>();

        // Setting up static object
		Instance = this;

        // These are static delegates on ClothManager set with plain assignment, not +=. Any
        // previously stored handler is replaced, and the last BodyControl to run Start receives
        // the callbacks. From this point on, every cloth change raised through ClothManager is
        // routed to this instance.
        ClothManager.on_cloth_changed = OnSelectedClothChanged;
		// This handler runs before a change is applied. For some garment types it shows the whole
		// body again, so that OnSelectedClothChanged cuts the body afresh afterwards.
		ClothManager.on_cloth_before_changed = OnSelectedClothBeforeChanged;
		
		// Application.targetFrameRate asks for 60 frames per second on platforms that honour it.
		// QualitySettings.antiAliasing sets the multisample count to 4.
		Application.targetFrameRate = 60;
		QualitySettings.antiAliasing = 4;

		// The coroutine is started by its method name as a string. Renaming SetupBodyManager
		// without updating this string makes StartCoroutine fail to find it at runtime, and setup
		// never runs.
		StartCoroutine("SetupBodyManager");
	}	

    // Init all clothes and set start point of the program
	System.Collections.IEnumerator SetupBodyManager()
	{
        // Wait body manager initilized
		while(!_body_female.IsStarted() || !_body_male.IsStarted())
			yield return new WaitForSeconds(0.1f);

        // Called only when demo
		if(g_is_demo == true)
		{
            // Wait body manager initilized
			if(_body_female._underwear_selector == null
				  || _body_female._shirt_selector  == null
				  || _body_female._pant_selector == null
				  || _body_female._lifu_selector == null)
				yield return new WaitForSeconds(0.1f);
				

            // Init a female model
            #region female
			int clothid = 1;
			
			// These colour-label arrays are passed as each ClothInfo's colour list, and they
			// differ from one another mainly in length. This one has a single entry and is used by
			// most items below.
			string[] colors = {"默认"};
			// Twelve labels, used by the first two female underwear entries only.
			string[] colors_txu = {"白色", "黄色", "红色", "灰色", "玫瑰色", "卡其色", "粉色", "深灰色", "紫色", "绿色", "蓝色", "军绿色"};
			
			// Ten labels, used by the male jeans entry and by two of the male T-shirts.
			string[] colors10 = {"色1", "色2", "色3", "色4", "色5", "色6", "色7", "色8", "色9", "色10"};

			// Eight labels, used by one male T-shirt entry.
			string[] colors8 = {"色1", "色2", "色3", "色4", "色5", "色6", "色7", "色8"};
			
			// Three labels, used by one entry in the stocking list.
			string[] colors3 = {"色1", "色2", "色3"};
			// Four labels, used by two female trouser entries and one stocking entry.
			string[] colors4 = {"色1", "色2", "色3", "色4"};
			// Six labels, used by one stocking entry.
			string[] colors6 = {"色1", "色2", "色3", "色4", "色5", "色6"};

            // Every entry below passes its arguments in this order: id, display name, bundle path,
            // body type, cloth type, layer, top or down flag, an integer, colour labels, skin-mesh
            // mode, and sometimes one trailing integer. The integer after the flag is zero outside
            // the two shoe lists. clothid++ passes the current value and then advances it, so this
            // entry gets id 1 and the fifth underwear entry gets id 5. The counter keeps running
            // across every list for both bodies, so inserting or removing a line shifts the id of
            // every later entry.
            _body_female._underwear_selector.Add(new ClothInfo(clothid++, "T恤", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/Txu_0001/yiruyi_Txu_0001", eModelType.Female, eClothType.Upper, 200, eClothIsTop.Top, 0, colors_txu, eAutoSkinMeshType.Body));
            _body_female._underwear_selector.Add(new ClothInfo(clothid++, "纤黛尔XYNK0034", "assetbundles" + g_demo_cloth_p2_path + "/female/cloth/QianDaiEr/Upper/XYNY0034-S/纤黛尔_XYNY0034-S", eModelType.Female, eClothType.Upper, 200, eClothIsTop.Top, 0, colors_txu, eAutoSkinMeshType.Body));
            _body_female._underwear_selector.Add(new ClothInfo(clothid++, "无袖T恤", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/XK0047/yiruyi_XK0047", eModelType.Female, eClothType.Upper, 200, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
            // This entry and the next use the same cloth type and layer 200 as the three above,
            // but pass eClothIsTop.Down instead of Top.
            _body_female._underwear_selector.Add(new ClothInfo(clothid++, "衬衣", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/baichenyi/yiruyi_baichenyi", eModelType.Female, eClothType.Upper, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
            _body_female._underwear_selector.Add(new ClothInfo(clothid++, "镂空衬衣", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/loukongchenyi/yiruyi_loukongchenyi", eModelType.Female, eClothType.Upper, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));

			// Shirt entries use layer 300 where the underwear list uses 200. With five underwear
			// items before it, this first shirt receives id 6. OnSelectedClothChanged only
			// range-checks the layer for Accessories, so for these Upper garments this class reads
			// neither the layer nor the flag.
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "Mango Upper 01", "assetbundles" + g_demo_cloth_p20_path + "/female/cloth/Mango/Upper/01/MANGO_01", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "Mango Upper 02", "assetbundles" + g_demo_cloth_p20_path + "/female/cloth/Mango/Upper/02/MANGO_02", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
            _body_female._shirt_selector.Add(new ClothInfo(clothid++, "YouYiKu Upper 078664", "assetbundles" + g_demo_cloth_p20_path + "/female/cloth/YouYiKu/Upper/078664/youyiku_078664", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "YouYiKu Upper 086670", "assetbundles" + g_demo_cloth_p20_path + "/female/cloth/YouYiKu/Upper/086670/youyiku_086670", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "ZARA Upper 01", "assetbundles" + g_demo_cloth_p20_path + "/female/cloth/ZARA/Upper/01/ZARA_01", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "ZARA Upper 03", "assetbundles" + g_demo_cloth_p20_path + "/female/cloth/ZARA/Upper/03/ZARA_03", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));

			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "XK0116", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/XK0116/yiruyi_XK0116", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "黑连衣裙OTFZ18194", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/OTFZ18194/yiruyi_OTFZ18194", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "nengmao_24mv", "assetbundles" + g_demo_cloth_p9_path + "/female/cloth/NengMaoShangDian/Upper/nengmao_24mv/熊猫商店_24女装", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "9#", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/9#/yiruyi_9#", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "快乐羊_KLYG0005", "assetbundles" + g_demo_cloth_p4_path + "/female/cloth/KuaiLeYang/Upper/KLYG0005/快乐羊_KLYG0005", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			// The trailing 1 is an extra constructor argument. In this list it appears on three
			// colour variants of one item, and it appears on every stocking entry; all other
			// entries leave it out.
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "XK0086灰", "assetbundles" + g_demo_cloth_p4_path + "/female/cloth/yiruyi/Upper/XK0086/yiruyi_XK0086_gray", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body, 1));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "海宁威迪_HNWD11040-2", "assetbundles" + g_demo_cloth_p2_path + "/female/cloth/HaiNingWeiDi/Upper/HNWD11040-2/海宁威迪_HNWD11040-2", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "海宁威迪_HNWD11070-2", "assetbundles" + g_demo_cloth_p2_path + "/female/cloth/HaiNingWeiDi/Upper/HNWD11070-2/海宁威迪_HNWD11070-2", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "海宁威迪_HNWD11077-2", "assetbundles" + g_demo_cloth_p2_path + "/female/cloth/HaiNingWeiDi/Upper/HNWD11077-2/海宁威迪_HNWD11077-2", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
            _body_female._shirt_selector.Add(new ClothInfo(clothid++, "XK0083", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/XK0083/yiruyi_XK0083", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "XK0098", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/XK0098/yiruyi_XK0098", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));

			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "红色卫衣", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/weiyi/yiruyi_weiyi", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "XK0101", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/XK0101/yiruyi_XK0101", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "XK0081", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/XK0081/yiruyi_XK0081", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "Adidas 网球衣", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/adidas/Upper/adidas_sbwsl-sl tee_s/adidas_sbwsl-sl tee_s", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "QP0006", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/QP0006/yiruyi_QP0006", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));

			// This entry and the next are colour variants of the grey item above. They share its
			// folder, differ in file suffix, and also pass the trailing 1.
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "XK0086红", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/XK0086/yiruyi_XK0086_red", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body, 1));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "XK0086黄", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/XK0086/yiruyi_XK0086_yellow", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body, 1));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "XKD0040", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/XKD0040/yiriyi_XKD0040", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "ABSURDLOGIC ABSZ0004", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/ABSURDLOGIC/Upper/ABSZ0004/ABSURDLOGIC_ABSZ0004", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "ABSURDLOGIC ABSZ0005", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/ABSURDLOGIC/Upper/ABSZ0005/ABSURDLOGIC_ABSZ0005", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
            _body_female._shirt_selector.Add(new ClothInfo(clothid++, "XK0037", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/XK0037/yiruyi_XK0037", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "黑红T恤", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/Txue/yiruyi_Txue", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "灰T恤ABSZ0002", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/ABSURDLOGIC/Upper/ABSZ0002/ABSURDLOGIC_ABSZ0002", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "XK0048", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/XK0048/yiruyi_XK0048", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "黑西装XK0033", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/XK0033/yiruyi_XK0033", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "黑西装XK0059", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/XK0059/yiruyi_xk0059", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			// This is the only entry in the file with the BodyPlusUnderPlusUpper skin-mesh mode.
			// The other shirts use Body, BodyPlusUnder or BodyPlusUpper.
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "大衣XKM0053", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/XKM0053/yiruyi_XKM0053", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnderPlusUpper));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "外套XKM0052", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/XKM0052/yiruyi_XKM0052", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			// One of three shirt entries using BodyPlusUpper; the other two are the next line and
			// the last entry of this list.
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "黄蝙蝠衫XK0069", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/XK0069/yiruyi_XK0069", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUpper));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "蝙蝠衫XKM0054", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/XKM0054/yiruyi_XKM0054", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUpper));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "蓝西装", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/lanxizhuangshangyi/yiruyi_langxizhuangshangyi", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "黑连衣裙DTFZ18194", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/DTFZ18194/yiruyi_DTFZ18194", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "蓝礼服", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/lianyiqun_1104131/yiruyi_lianyiqun_1104131", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "棕大衣XKM0055", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/XKM0055/yiruyi_XKM0055", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._shirt_selector.Add(new ClothInfo(clothid++, "黑蝙蝠衫XKM0056", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Upper/XKM0056/yiruyi_waitao", eModelType.Female, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUpper));


            // Female lower garments all share cloth type Under, layer 200 and eClothIsTop.Down.
            // Because they are Under, OnSelectedClothBeforeChanged shows the full body before each
            // of them is applied. After 5 underwear and 42 shirt entries, this first item receives
            // id 48.
            _body_female._pant_selector.Add(new ClothInfo(clothid++, "Mango Under 03", "assetbundles" + g_demo_cloth_p20_path + "/female/cloth/MANGO/Under/03/MANGO_03", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._pant_selector.Add(new ClothInfo(clothid++, "YouYiKu niuzaiku1", "assetbundles" + g_demo_cloth_p20_path + "/female/cloth/YouYiKu/Under/niuzaiku1/youyiku_niuzaiku1", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_female._pant_selector.Add(new ClothInfo(clothid++, "YouYiKu niuzaiku2", "assetbundles" + g_demo_cloth_p20_path + "/female/cloth/YouYiKu/Under/niuzaiku2/youyiku_niuzaiku2", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_female._pant_selector.Add(new ClothInfo(clothid++, "ZARA Under 02", "assetbundles" + g_demo_cloth_p20_path +  "/female/cloth/ZARA/Under/02/ZARAU_02", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_female._pant_selector.Add(new ClothInfo(clothid++, "ZARA Under 04", "assetbundles" + g_demo_cloth_p20_path + "/female/cloth/ZARA/Under/04/ZARA_04", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));

			_body_female._pant_selector.Add(new ClothInfo(clothid++, "XKD0094", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Under/XKD0094/yiruyi_XKD0094", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._pant_selector.Add(new ClothInfo(clothid++, "cheap monday1", "assetbundles" + g_demo_cloth_p15_path + "/female/cloth/cheap monday/Under/0101533蓝/cheap monday_0101533蓝", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_female._pant_selector.Add(new ClothInfo(clothid++, "纤黛尔XYNK0034", "assetbundles" + g_demo_cloth_p2_path + "/female/cloth/QianDaiEr/Under/XYNK0034-X/纤黛尔_XYNK0034-X", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_female._pant_selector.Add(new ClothInfo(clothid++, "XKD0096", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Under/XKD0096/yiruyi_XKD0096", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._pant_selector.Add(new ClothInfo(clothid++, "蓝裤子", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Under/1104131/yiruyi_1104131", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_female._pant_selector.Add(new ClothInfo(clothid++, "Adidas 网球裙", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/adidas/Under/adidas_sbwsl-sl tee_x/adidas_sbwsl-sl tee_x", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._pant_selector.Add(new ClothInfo(clothid++, "卡其色裤", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Under/zhongku_kaqise/yiruyi_zhongku_kaqise", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_female._pant_selector.Add(new ClothInfo(clothid++, "黑裤", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Under/zhongku_heise/yiruyi_zhongku_heise", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_female._pant_selector.Add(new ClothInfo(clothid++, "花裙子1", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Under/huasequn/yiruyi_huasequn", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._pant_selector.Add(new ClothInfo(clothid++, "花裙子2", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Under/shensequn/yiruyi_shensequn", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			// This entry and the next carry four colour labels; every other lower garment in this
			// list has the single-label array.
			_body_female._pant_selector.Add(new ClothInfo(clothid++, "牛仔裤", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Under/niuzaiku/yiruyi_niuzaiku", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors4, eAutoSkinMeshType.Body));
			_body_female._pant_selector.Add(new ClothInfo(clothid++, "休闲裤", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Under/xiuxianku/yiruyi_xiuxianku", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors4, eAutoSkinMeshType.Body));
			_body_female._pant_selector.Add(new ClothInfo(clothid++, "蓝西装裤", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Under/lanxizhuang_kuzi/yiruyi_lanxizhuang_kuzi", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_female._pant_selector.Add(new ClothInfo(clothid++, "裙子", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Under/xk0012/yiruyi_xk0012", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._pant_selector.Add(new ClothInfo(clothid++, "蓝包裙", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Under/baoqun/yiruyi_baoqun", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._pant_selector.Add(new ClothInfo(clothid++, "短裤", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Under/duanku01/yiruyi_duanku01", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_female._pant_selector.Add(new ClothInfo(clothid++, "黄绿裤", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Under/huanglvkuzi/yiruyi_huanlvkuzi", eModelType.Female, eClothType.Under, 200, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));

			// Suits use layer 0 and cloth type Suit. Suit is one of the types for which
			// OnSelectedClothBeforeChanged calls ShowFullBody before the change. Most suits in
			// this list pass eClothIsTop.Down.
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "3#", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/3#/yiruyi_3#", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "龙袍", "assetbundles" + g_demo_cloth_p8_path + "/female/cloth/other/Suit/longpao_demo/longpao_demo", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "甄嬛衣服", "assetbundles" + g_demo_cloth_p8_path + "/female/cloth/other/Suit/zhenhuan/other_zhenghuan_yifu", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "zhiyaxuan", "assetbundles" + g_demo_cloth_p17_path + "/female/cloth/ZhiYaXuan/Suit/0130720008-2/_0130720008-2", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "瑜伽服", "assetbundles" + g_demo_cloth_p12_path + "/female/cloth/YuFeiLinBo/Suit/YF-C1327白色/羽飞凌波YF-C1327白色", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "黑晚礼服OTFZ18191", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/OTFZ18191/yiruyi_OTFZ18191", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "甄嬛衣服", "assetbundles" + g_demo_cloth_p8_path + "/female/cloth/other/Suit/zhenhuan/other_zhenghuan_yifu", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "白婚纱", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/hunsha001/yiruyi_hunsha001", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "好姐妹XYNY0035", "assetbundles" + g_demo_cloth_p2_path + "/female/cloth/HaoJieMei/Upper/XYNY0035-S/好姐妹_XYNY0035_t", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "1#", "assetbundles" + g_demo_cloth_p2_path + "/female/cloth/yiruyi/Suit/1#/yiruyi_1#", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "4#", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/4#/yiruyi_4#", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "XK0100", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0100/yiruyi_XK0100", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "QP0023", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/QP0023/yiruyi_QP0023", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "QP0024", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/QP0024/yiruyi_QP0024", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "QP0025", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/QP0025/yiruyi_QP0025", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "QP0026", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/QP0026/yiruyi_QP0026", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "QP0017", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/QP0017/yiruyi_QP0017", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "QP0022", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/QP0022/yiruyi_QP0022", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "QP0016", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/QP0016/yiruyi_QP0016", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "XK0108", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0108/yiruyi_XK0108", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "QP0019", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/QP0019/yiruyi_QP0019", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "QP0020", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/QP0020/yiruyi_QP0020", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "XK0104", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0104/yiruyi_XK0104", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "XK0107", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0107/yiruyi_XK0107", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "XK0046", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0046/yiruyi_XK0046", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "XK0079", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0079/yiruyi_XK0079", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "QP0018", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/QP0018/yiruyi_QP0018", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "XK0099", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0099/yiruyi_XK0099", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "XK0099_1", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0099_1/yiruyi_XK0099_1", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "XK0087", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0087/yiruyi_XK0087", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "XK0087_1", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0087 1/yiruyi_XK0087 1", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "XK0066", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0066/yiruyi_XK0066", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "XKD0093", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XKD0093/yiruyi_XKD0093", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "XK0088_1红", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0088_1/yiruyi_XK0088_1_red", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "XK0088_1黄", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0088_1/yiruyi_XK0088_1_yellow", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "XKD0092", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XKD0092/yiruyi_XKD0092", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "连衣裙2#", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/2#/yiruyi_2#", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "连衣裙3#", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/3#/yiruyi_3#", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "连衣裙5#", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/5#/yiruyi_5#", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "连衣裙6#", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/6#/yiruyi_6#", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "连衣裙7#", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/7#/yiruyi_7#", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "连衣裙8#", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/8#/yiruyi_8#", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "连衣裙10#", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/10#/yiruyi_10#", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "XK0085", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0085/yiruyi_XK0085", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "XK0062", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0062/yiruyi_XK0062", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "XK0062_1", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0062_1/yiruyi_XK0062_1", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "XK0071", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0071/yiruyi_XK0071", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "旗袍QP0001", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/QP0001/yiruyi_QP0001", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "旗袍QP0002", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/QP0002/yiruyi_QP0002", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "旗袍QP0003", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/QP0003/yiruyi_QP0003", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "旗袍QP0004", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/QP0004/yiruyi_QP0004", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "旗袍QP0005", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/QP0005/yiruyi_QP0005", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));

			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "礼服XK0067_1", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0067 1/yiruyi_XK0067 1", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "礼服XK0084", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0084/yiruyi_xk0084", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "礼服XK0032_1", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0032_1/yiruyi_XK0032_1", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "黑礼服XK0035", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0035/yiruyi_XK0035", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "黑礼服xk0001", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/xk0001/yiruyi_xk0001", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "蓝连衣裙xk0019", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/xk0019/yiruyi_xk0019", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "橘黄连衣裙XK0032", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/xk0032/yiruyi_XK0032", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));

            // From here through the white dress ending this run, the suit entries pass
            // eClothIsTop.Top. The entries before and after this run pass Down.
            _body_female._lifu_selector.Add(new ClothInfo(clothid++, "连衣裙XK0060", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0060/yiruyi_XK0060", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
            _body_female._lifu_selector.Add(new ClothInfo(clothid++, "连衣裙XK0060_1", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0060_1/yiruyi_XK0060_1", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
            _body_female._lifu_selector.Add(new ClothInfo(clothid++, "花连衣裙XK0070", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0070/yiruyi_XK0070", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
            _body_female._lifu_selector.Add(new ClothInfo(clothid++, "花连衣裙XK0057", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0057/yiruyi_XK0057", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
            _body_female._lifu_selector.Add(new ClothInfo(clothid++, "连衣裙XK0034", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0034/yiruyi_XK0034", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
            _body_female._lifu_selector.Add(new ClothInfo(clothid++, "红连衣裙XK0058", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0058/yiruyi_XK0058_red", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
            _body_female._lifu_selector.Add(new ClothInfo(clothid++, "白连衣裙XK0058", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0058/yiruyi_XK0058_white", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
            _body_female._lifu_selector.Add(new ClothInfo(clothid++, "白连衣裙XK0080", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0080/yiruyi_XK0080", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
            _body_female._lifu_selector.Add(new ClothInfo(clothid++, "白连衣裙XK0031-1", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0031-1/yiruyi_XK0031_1", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
            _body_female._lifu_selector.Add(new ClothInfo(clothid++, "蓝色连衣裙XK0031", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/xk0031/yiruyi_XK0031", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "绿晚礼服", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/wanglifu/yiruyi_wanglifu", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "黄连衣裙XK0004", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0004/yiruyi_xk0004", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "亮连衣裙XK0006", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0006/yiruyi_XK0006", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "亮连衣裙xk0021", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0021/yiruyi_XK0021", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "亮连衣裙XK0007", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0007/yiruyi_XK0007", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "绿连衣裙XK0008", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0008/yiruyi_XK0008", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "连衣裙XK0045", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/XK0045/yiruyi_XK0045", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "黑色连衣裙", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/lianyiqun_heise/yiruyi_lianyiqun_heise", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._lifu_selector.Add(new ClothInfo(clothid++, "蓝色连衣裙", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Suit/lianyiqun_lanse/yiruyi_lianyiqun_lanse", eModelType.Female, eClothType.Suit, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.BodyPlusUnder));

            // In the shoe list the layer stays 0, while the integer after the top or down flag
            // takes the values 0, 5, 10, 38 or 45. For a visible shoe, OnSelectedClothChanged
            // passes cloth._footangle to SetFootAngle. How the constructor argument maps onto that
            // field is decided inside ClothInfo and Cloth.
            _body_female._shoe_selector.Add(new ClothInfo(clothid++, "Mango Shoe 1", "assetbundles" + g_demo_cloth_p20_path + "/female/cloth/MANGO/Shoe/04/MANGO_04", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 45, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "粉红鞋 RJ688_80B", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/D'mou/Shoe/RJ688_80B/D'mou_RJ688-80B", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 38, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "blue", "assetbundles" + g_demo_cloth_p17_path + "/female/cloth/D'mou/Shoe/SY0543Blue/D'mou_SY0543Blue", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 38, colors, eAutoSkinMeshType.Body));
			// This path resolves to assetbundles/p11/female/cloth/.... A later entry names the
			// same folder and file but uses the p1 segment, so it loads from a different bundle
			// path.
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "YD0001", "assetbundles" + g_demo_cloth_p11_path + "/female/cloth/D'mou/Shoe/YD0001/D'mou_YD0001_fen", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "SY0421灰色", "assetbundles" + g_demo_cloth_p11_path + "/female/cloth/D'mou/Shoe/SY0421灰色/D'mou_SY0421灰色", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 38, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "SY0421黑色", "assetbundles" + g_demo_cloth_p11_path + "/female/cloth/D'mou/Shoe/SY0421黑色/D'mou_SY0421黑色", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 38, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "SY0415粉色", "assetbundles" + g_demo_cloth_p11_path + "/female/cloth/D'mou/Shoe/SY0415粉色/D'mou_SY0415粉色", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "SY0415黑色", "assetbundles" + g_demo_cloth_p11_path + "/female/cloth/D'mou/Shoe/SY0415黑色/D'mou_SY0415黑色", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "SY0416粉色", "assetbundles" + g_demo_cloth_p11_path + "/female/cloth/D'mou/Shoe/SY0416粉色/D'mou_SY0416粉色", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "SY0416绿色", "assetbundles" + g_demo_cloth_p11_path + "/female/cloth/D'mou/Shoe/SY0416绿色/D'mou_SY0416绿色", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "SY0515杏色", "assetbundles" + g_demo_cloth_p11_path + "/female/cloth/D'mou/Shoe/SY0515杏色/D'mou_SY0515杏色", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "SY0515绿色", "assetbundles" + g_demo_cloth_p11_path + "/female/cloth/D'mou/Shoe/SY0515绿色/D'mou_SY0515绿色", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "SY0516杏色", "assetbundles" + g_demo_cloth_p11_path + "/female/cloth/D'mou/Shoe/SY0516杏色/D'mou_SY0516杏色", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "SY0516西瓜红", "assetbundles" + g_demo_cloth_p11_path + "/female/cloth/D'mou/Shoe/SY0516西瓜红/D'mou_SY0516西瓜红", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "SY0517杏色", "assetbundles" + g_demo_cloth_p11_path + "/female/cloth/D'mou/Shoe/SY0517杏色/D'mou_SY0517杏色", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "SY0517银灰色", "assetbundles" + g_demo_cloth_p11_path + "/female/cloth/D'mou/Shoe/SY0517银灰色/D'mou_SY0517银灰色", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "SY0517黑色", "assetbundles" + g_demo_cloth_p11_path + "/female/cloth/D'mou/Shoe/SY0517黑色/D'mou_SY0517黑色", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "SY0518绿色", "assetbundles" + g_demo_cloth_p11_path + "/female/cloth/D'mou/Shoe/SY0518绿色/D'mou_SY0518绿色", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "SY0518黄色", "assetbundles" + g_demo_cloth_p11_path + "/female/cloth/D'mou/Shoe/SY0518黄色/D'mou_SY0518黄色", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "SY0518黑色", "assetbundles" + g_demo_cloth_p11_path + "/female/cloth/D'mou/Shoe/SY0518黑色/D'mou_SY0518黑色", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "YD0001", "assetbundles" + g_demo_cloth_p11_path + "/female/cloth/D'mou/Shoe/YD0001/D'mou_YD0001_lv", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			// This is the only female shoe passing 0 as the integer after the flag.
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "平鞋", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/D'mou/Shoe/DDXIE/D'mou_DDXIE", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "D'mou SY0296宝蓝", "assetbundles" + g_demo_cloth_p10_path + "/female/cloth/D'mou/Shoe/SY0296宝蓝/D'mou_SY0296宝蓝", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "D'mou SY0513杏色", "assetbundles" + g_demo_cloth_p10_path + "/female/cloth/D'mou/Shoe/SY0513杏色/D'mou_SY0513杏色", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "D'mou SY0513玫红", "assetbundles" + g_demo_cloth_p10_path + "/female/cloth/D'mou/Shoe/SY0513玫红/D'mou_SY0513玫红", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "D'mou SY0513黑色", "assetbundles" + g_demo_cloth_p10_path + "/female/cloth/D'mou/Shoe/SY0513黑色/D'mou_SY0513黑色", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "D'mou SY0522土黄色", "assetbundles" + g_demo_cloth_p10_path + "/female/cloth/D'mou/Shoe/SY0522土黄色/D'mou_SY0522土黄色", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "D'mou SY0522浅绿色", "assetbundles" + g_demo_cloth_p10_path + "/female/cloth/D'mou/Shoe/SY0522浅绿色/D'mou_SY0522浅绿色", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "D'mou SY0522玫红", "assetbundles" + g_demo_cloth_p10_path + "/female/cloth/D'mou/Shoe/SY0522玫红/D'mou_SY0522玫红", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			// This is the only shoe passing 10 as the integer after the flag. Its folder and file
			// match an earlier entry, but it uses the p1 segment instead of p11.
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "球鞋", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/D'mou/Shoe/YD0001/D'mou_YD0001_fen", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 10, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "Doris-5", "assetbundles" + g_demo_cloth_p9_path + "/female/cloth/Doris/Shoe/Doris-5/Doris_5", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 38, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "Doris-4", "assetbundles" + g_demo_cloth_p9_path + "/female/cloth/Doris/Shoe/Doris-4/Doris_4", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 38, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "Doris-1", "assetbundles" + g_demo_cloth_p9_path + "/female/cloth/Doris/Shoe/Doris-1/Doris_1", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 45, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "Doris-2", "assetbundles" + g_demo_cloth_p9_path + "/female/cloth/Doris/Shoe/Doris-2/Doris_2", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 45, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "Doris-3", "assetbundles" + g_demo_cloth_p9_path + "/female/cloth/Doris/Shoe/Doris-3/Doris_3", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 45, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "高跟鞋黑", "assetbundles" + g_demo_cloth_p4_path + "/female/cloth/other/Shoe/RJ576-45_hei/other_RJ576-45_hei", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 45, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "灰鞋", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/D'mou/Shoe/RJ866-10D/D'mou_RJ866-10D", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 45, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "豹纹鞋2", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/D'mou/Shoe/RJ576-45C/D'mou_RJ576-45C", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 38, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "白鞋RJ576-45", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/other/Shoe/RJ576-45_bai/other_RJ576-45_bai", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 38, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "紫鞋RJ576-45", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/other/Shoe/RJ576-45_zi/other_RJ576-45_zi", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 38, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "红色鞋子", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Shoe/gaogenxie/yiruyi_gaogenxie", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 38, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "豹纹鞋1", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/D'mou/Shoe/RJ576-45E/D'mou_RJ576-45E", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 38, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "球鞋2", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/D'mou/Shoe/YD0001/D'mou_YD0002", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			// The last two shoe entries pass eClothIsTop.Top; every shoe before them passes Down.
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "雪地鞋黑", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/D'mou/Shoe/xuedixue_hei/D'mou_xuedixue_hei", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Top, 5, colors, eAutoSkinMeshType.Body));
			_body_female._shoe_selector.Add(new ClothInfo(clothid++, "雪地鞋青", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/D'mou/Shoe/xuedixue_qing/D'mou_xuedixue_qing", eModelType.Female, eClothType.Shoe, 0, eClothIsTop.Top, 5, colors, eAutoSkinMeshType.Body));
            
            // For accessories, the layer value chooses the fitting step in OnSelectedClothChanged.
            // That method tests the ranges 71 to 80, 91 to 100 and 201 to 300. These hand entries
            // use 51 and 11, which fall outside all three ranges, so they get no extra setup call
            // there.
            _body_female._hand_selector.Add(new ClothInfo(clothid++, "戒指", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Peishi/SPJZ0011/yiruyi_SPJZ0011", eModelType.Female, eClothType.Accessories, 51, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._hand_selector.Add(new ClothInfo(clothid++, "手链SPEZ0002", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/KATE  SPADE/peishi/SPEZ0002/KATE  SPADE_SPEZ0002", eModelType.Female, eClothType.Accessories, 11, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._hand_selector.Add(new ClothInfo(clothid++, "手链SPSZ000", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Peishi/SPSZ000/yiruyi_SPSZ000", eModelType.Female, eClothType.Accessories, 11, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));

            // Neck entries at layer 0 get no special fitting. The entry at layer 91 on the next
            // line falls in the 91 to 100 range, so when it is visible it is fitted to the head
            // through SetupGlass.
            _body_female._neck_selector.Add(new ClothInfo(clothid++, "甄项链", "assetbundles" + g_demo_cloth_p8_path + "/female/cloth/other/Suit/zhenhuan/other_zhenghuan_xianglian", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "眼镜", "assetbundles" + g_demo_cloth_p3_path + "/female/cloth/Odi et Amo/Peishi/OA-13-001/Odi et Amo_OA-13-001", eModelType.Female, eClothType.Accessories, 91, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "项链", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Peishi/lanxianglian/yiruyi_lanxianglian", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "项链A&Z1", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/A&Z/shipin/JS11100035/A&Z_JS11100035", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "项链A&Z2", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/A&Z/shipin/JS12020016/A&Z_JS12020016", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "项链A&Z3", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/A&Z/shipin/JS12020017/A&Z_JS12020017", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "项链SPXL0010", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/Peishi/SPXL0010/yiruyi_SPXL0010", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "围巾0007-1c", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/juin/Peishi/0007-1c/juin_0007-1c", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "围巾002c", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/juin/Peishi/002c/juin_002c", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "围巾003", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/juin/Peishi/0003/juin_003", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "围巾003长", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/juin/Peishi/0003c/juin_0003c", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "围巾004长", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/juin/Peishi/0004c/juin_0004c", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "围巾005", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/juin/Peishi/005/juin_005", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "围巾0010长", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/juin/Peishi/0010c/juin_0010c", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "围巾0011长", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/juin/Peishi/0011c/juin_0011c", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "围巾J0009", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/juin/Peishi/0009d/juin_0009d", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "围巾J0009长", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/juin/Peishi/0009c/juin_0009c", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "围巾J0010", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/juin/Peishi/0010d/juin_0010d", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "围巾0004c", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/juin/Peishi/0004c/juin_0004c", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "围巾0006c", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/juin/Peishi/0006c/juin_0006c", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "围巾0009c", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/juin/Peishi/0009c/juin_0009c", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "围巾0009d", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/juin/Peishi/0009d/juin_0009d", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "围巾0010d", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/juin/Peishi/0010d/juin_0010d", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._neck_selector.Add(new ClothInfo(clothid++, "围巾0005d", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/juin/Peishi/0005d/Juin_0005d", eModelType.Female, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));

			// Stockings are added as Under garments with layer 120, so
			// OnSelectedClothBeforeChanged shows the full body before each one is applied. Every
			// entry in this list passes the trailing 1.
			_body_female._siwa_selector.Add(new ClothInfo(clothid++, "8001-47#墨绿", "assetbundles" + g_demo_cloth_p9_path + "/female/cloth/DaYuSiWa/Under/8001-47#墨绿/大宇丝袜_8001-47#墨绿", eModelType.Female, eClothType.Under, 120, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body, 1));
			_body_female._siwa_selector.Add(new ClothInfo(clothid++, "8001-47#肉色", "assetbundles" + g_demo_cloth_p9_path + "/female/cloth/DaYuSiWa/Under/8001-47#肉色/大宇丝袜_8001-47#肉色", eModelType.Female, eClothType.Under, 120, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body, 1));
			_body_female._siwa_selector.Add(new ClothInfo(clothid++, "4002-20#黑色", "assetbundles" + g_demo_cloth_p9_path + "/female/cloth/DaYuSiWa/Under/4002-20#黑色/大宇丝袜_4002-20#黑色", eModelType.Female, eClothType.Under, 120, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body, 1));
			_body_female._siwa_selector.Add(new ClothInfo(clothid++, "8030-20#黑色", "assetbundles" + g_demo_cloth_p9_path + "/female/cloth/DaYuSiWa/Under/8030-20#黑色/大宇丝袜_8030-20#黑色", eModelType.Female, eClothType.Under, 120, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body, 1));
			_body_female._siwa_selector.Add(new ClothInfo(clothid++, "8036-3#肉色", "assetbundles" + g_demo_cloth_p9_path + "/female/cloth/DaYuSiWa/Under/8036-3#肉色/大宇丝袜_8036-3#肉色", eModelType.Female, eClothType.Under, 120, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body, 1));
			// This entry has three colour labels and the next two have six and four; the rest of
			// the stocking list uses the single-label array.
			_body_female._siwa_selector.Add(new ClothInfo(clothid++, "短袜", "assetbundles" + g_demo_cloth_p9_path + "/female/cloth/other/Under/mianwa/other_mianwa", eModelType.Female, eClothType.Under, 120, eClothIsTop.Down, 0, colors3, eAutoSkinMeshType.Body, 1));
            _body_female._siwa_selector.Add(new ClothInfo(clothid++, "丝袜", "assetbundles" + g_demo_cloth_p9_path + "/female/cloth/other/Under/siwa/other_siwa", eModelType.Female, eClothType.Under, 120, eClothIsTop.Down, 0, colors6, eAutoSkinMeshType.Body, 1));
            _body_female._siwa_selector.Add(new ClothInfo(clothid++, "丝袜2", "assetbundles" + g_demo_cloth_p9_path + "/female/cloth/other/Under/siwa2/other_siwa2", eModelType.Female, eClothType.Under, 120, eClothIsTop.Down, 0, colors4, eAutoSkinMeshType.Body, 1));
            _body_female._siwa_selector.Add(new ClothInfo(clothid++, "丝袜3", "assetbundles" + g_demo_cloth_p9_path + "/female/cloth/other/Under/siwa3/other_siwa3", eModelType.Female, eClothType.Under, 120, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body, 1));

			// Left-hand items use layer 251. That falls inside the 201 to 300 bag range, and since
			// 251 is not below 250, SetupBag receives false as its last argument for every entry
			// in this list.
			_body_female._lefthand_selector.Add(new ClothInfo(clothid++, "色包格拉菲慕", "assetbundles" + g_demo_cloth_p15_path + "/female/cloth/GeLaFeiMu/peishi/QS0002/GLFM_QS0002", eModelType.Female, eClothType.Accessories, 251, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._lefthand_selector.Add(new ClothInfo(clothid++, "色包ARMANI1", "assetbundles" + g_demo_cloth_p15_path + "/female/cloth/GIORGIO ARMANI/peishi/QS0031/GIORGIO ARMANI_QS0031", eModelType.Female, eClothType.Accessories, 251, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._lefthand_selector.Add(new ClothInfo(clothid++, "色包ARMANI2", "assetbundles" + g_demo_cloth_p15_path + "/female/cloth/GIORGIO ARMANI/peishi/QS0032/GIORGIO ARMANI_QS0032", eModelType.Female, eClothType.Accessories, 251, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._lefthand_selector.Add(new ClothInfo(clothid++, "色包HuaLunTianNu", "assetbundles" + g_demo_cloth_p15_path + "/female/cloth/HuaLunTianNu/peishi/QS0020/华伦天奴_QS0020", eModelType.Female, eClothType.Accessories, 251, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._lefthand_selector.Add(new ClothInfo(clothid++, "色包卡地亚", "assetbundles" + g_demo_cloth_p15_path + "/female/cloth/KaDiYa/peishi/QS0028/卡地亚_QS0028", eModelType.Female, eClothType.Accessories, 251, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._lefthand_selector.Add(new ClothInfo(clothid++, "包", "assetbundles" + g_demo_cloth_p15_path + "/female/cloth/MARCO JACOBS/peishi/QS0024/MARCO JACOBS_QS0024", eModelType.Female, eClothType.Accessories, 251, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._lefthand_selector.Add(new ClothInfo(clothid++, "棕色包", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/yiruyi/peishi/zongsebaobao/yiruyi_zongsebaobao", eModelType.Female, eClothType.Accessories, 251, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));

			// Same layer and settings as the entries above; only the path segment differs.
			_body_female._lefthand_selector.Add(new ClothInfo(clothid++, "LANVIN色包QS0030", "assetbundles" + g_demo_cloth_p16_path + "/female/cloth/LANVIN/peishi/QS0030/LANVIN_QS0030", eModelType.Female, eClothType.Accessories, 251, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));

			// Layer 71 falls in the 71 to 80 range, so when this item is visible it is fitted
			// through SetupHat. Its path is written out in full instead of being built from a
			// g_demo path segment, so changing those segments does not affect it.
			_body_female._righthand_selector.Add(new ClothInfo(clothid++, "帽子", "assetbundles/Delay/female/cloth/other/22222", eModelType.Female, eClothType.Accessories, 71, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			// The right-hand bags use layer 201. That is inside the bag range and below 250, so
			// SetupBag receives true as its last argument. Left-hand items at 251 receive false.
			_body_female._righthand_selector.Add(new ClothInfo(clothid++, "宝葫芦白包", "assetbundles" + g_demo_cloth_p6_path + "/female/cloth/BaoHuLu/peishi/46132601/宝葫芦_46132601", eModelType.Female, eClothType.Accessories, 201, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._righthand_selector.Add(new ClothInfo(clothid++, "粉红包", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/CROCOKIDS/peishi/zilinbao/CROCOKIDS_zilinbao", eModelType.Female, eClothType.Accessories, 201, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_female._righthand_selector.Add(new ClothInfo(clothid++, "lv白包", "assetbundles" + g_demo_cloth_p1_path + "/female/cloth/LV/peishi/bailinbao/lv_bailinbao", eModelType.Female, eClothType.Accessories, 201, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));

            #endregion
            // Init a male model
            #region male
			if(_body_male._underwear_selector == null
				  || _body_male._shirt_selector == null
				  || _body_male._pant_selector == null
				  || _body_male._lifu_selector == null)
				yield return new WaitForSeconds(0.1f);

			// Male entries continue the same clothid counter. The female lists above hold 240
			// entries, so this first male item receives id 241.
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "JEEDHC_LT-A002-2-1", "assetbundles" + g_demo_cloth_p10_path + "/male/cloth/JEEDHC/Under/LT-A002-2-1/JEEDHC_LT-A002-2-1", eModelType.Male, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "tmc21", "assetbundles" + g_demo_cloth_p3_path + "/male/cloth/TeMeiChi/Under/80113235-21/特渼驰_80113235-21", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "tmc800113228-59", "assetbundles" + g_demo_cloth_p3_path + "/male/cloth/TeMeiChi/Under/800113228-59/特渼驰_800113228-59", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "力驼A2003", "assetbundles" + g_demo_cloth_p3_path + "/male/cloth/JEEDHC/Under/LT_A2003/JEEDHC_LT_A2003", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "力驼A001 2", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Under/LT-A001 2/JEEDHC_LT-A001 2", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "力驼A002-3", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Under/LT-A002-3/JEEDHC_LT-A002-3", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "力驼A003 9", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Under/LT-A003 9/JEEDHC_LT-A003 9", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "力驼A003-3", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Under/LT-A003-3/JEEDHC_LT-A003-3", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "力驼A003-9", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Under/LT-A003-9/JEEDHC_LT-A003-9", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "力驼A011", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Under/LT-A011/JEEDHC_LT-A011", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "力驼A012 2", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Under/LT-A012 2/JEEDHC_LT-A012 2", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "力驼HLAD2H011 012F", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Under/LT-HLAD2H011 012F/JEEDHC_LT-HLAD2H011 012F", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "力驼HLVD1C030 034F", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Under/LT-HLVD1C030 034F/JEEDHC_LT-HLVD1C030 034F", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "力驼KZ060", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Under/LT-KZ060/JEEDHC_LT-KZ060", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "力驼KZ205", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Under/LT-KZ205/JEEDHC_LT-KZ205", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "力驼KZ570", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Under/LT-KZ570/JEEDHC_LT-KZ570", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "力驼KZ9022", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Under/LT-KZ9022/JEEDHC_LT-KZ9022", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "力驼KZD060-18", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Under/LT-KZD060-18/JEEDHC_LT-KZD060-18", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "力驼LT-KZD217", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Under/LT-KZD217/JEEDHC_LT-KZD217", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "力驼LT-KZD285", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Under/LT-KZD285/JEEDHC_LT-KZD285", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "力驼SLTD2C005 005C", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Under/LT-SLTD2C005 005C/JEEDHC_LT-SLTD2C005 005C", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "威派服饰_0901", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/WeiPaiFuShi/Under/0901/威派服饰_0901", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "威派服饰_0955", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/WeiPaiFuShi/Under/0955/威派服饰_0955", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "威派服饰_2061", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/WeiPaiFuShi/Under/2061/威派服饰_2061", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "威派服饰_2066", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/WeiPaiFuShi/Under/2066/威派服饰_2066", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "威派服饰_2983", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/WeiPaiFuShi/Under/2983/威派服饰_2983", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "威派服饰_2986", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/WeiPaiFuShi/Under/2986/威派服饰_2986", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "威派服饰_2986 1", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/WeiPaiFuShi/Under/2986 1/威派服饰_2986 1", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "威派服饰_2989", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/WeiPaiFuShi/Under/2989/威派服饰_2989", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "威派服饰_2990", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/WeiPaiFuShi/Under/2990/威派服饰_2990", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "威派服饰_2993", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/WeiPaiFuShi/Under/2993/威派服饰_2993", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "威派服饰_2997", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/WeiPaiFuShi/Under/2997/威派服饰_2997", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "威派服饰_9811", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/WeiPaiFuShi/Under/9811/威派服饰_9811", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "威派服饰_20215", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/WeiPaiFuShi/Under/20215/威派服饰_20215", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "威派服饰_20220", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/WeiPaiFuShi/Under/20220/威派服饰_20220", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "威派服饰_20221", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/WeiPaiFuShi/Under/20221/威派服饰_20221", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "威派服饰_v320", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/WeiPaiFuShi/Under/v320/威派服饰_v320", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));
			// This male lower garment is the only one with ten colour labels; the others in this
			// list use the single-label array.
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "牛仔裤", "assetbundles" + g_demo_cloth_p1_path + "/male/cloth/yiruyi/Under/niuzaiku/yiruyi_niuzaiku", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors10, eAutoSkinMeshType.Body));
			_body_male._pant_selector.Add(new ClothInfo(clothid++, "绿短裤", "assetbundles" + g_demo_cloth_p1_path + "/male/cloth/ABSURDLOGIC/Under/duanku/Absurdlogic_duanku", eModelType.Male, eClothType.Under, 300, eClothIsTop.Down, 0, colors, eAutoSkinMeshType.Body));

            // Male underwear uses the same layer 200 and Top flag as the female underwear list.
            // Their skin-mesh modes are mixed between Body and BodyPlusUnder.
            _body_male._underwear_selector.Add(new ClothInfo(clothid++, "ABSURDLOGIC SZ0001", "assetbundles" + g_demo_cloth_p1_path + "/male/cloth/ABSURDLOGIC/Upper/ABSZ0001/ABSURDLOGIC_ABSZ0001", eModelType.Male, eClothType.Upper, 200, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_male._underwear_selector.Add(new ClothInfo(clothid++, "宝尼B132DC012-75", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/BaoNi/Upper/B132DC012-75/宝尼_B132DC012-75", eModelType.Male, eClothType.Upper, 200, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._underwear_selector.Add(new ClothInfo(clothid++, "宝尼b132dc011-31", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/BaoNi/Upper/b132dc011-31/宝尼_b132dc011-31", eModelType.Male, eClothType.Upper, 200, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._underwear_selector.Add(new ClothInfo(clothid++, "宝尼B132DC013-31", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/BaoNi/Upper/B132DC013-31/宝尼_B132DC013-31", eModelType.Male, eClothType.Upper, 200, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._underwear_selector.Add(new ClothInfo(clothid++, "宝尼B132DC014-81", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/BaoNi/Upper/B132DC014-81/宝尼_B132DC014-81", eModelType.Male, eClothType.Upper, 200, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._underwear_selector.Add(new ClothInfo(clothid++, "宝尼B132DT01B-65", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/BaoNi/Upper/B132DT01B-65/宝尼_B132DT01B-65", eModelType.Male, eClothType.Upper, 200, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._underwear_selector.Add(new ClothInfo(clothid++, "宝尼B132DT012-90", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/BaoNi/Upper/B132DT012-90/宝尼_B132DT012-90", eModelType.Male, eClothType.Upper, 200, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._underwear_selector.Add(new ClothInfo(clothid++, "宝尼B132DT013-38", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/BaoNi/Upper/B132DT013-38/宝尼_B132DT013-38", eModelType.Male, eClothType.Upper, 200, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._underwear_selector.Add(new ClothInfo(clothid++, "宝尼b132dt014-82", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/BaoNi/Upper/b132dt014-82/宝尼_b132dt014-82", eModelType.Male, eClothType.Upper, 200, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._underwear_selector.Add(new ClothInfo(clothid++, "宝尼B132DT015-71", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/BaoNi/Upper/B132DT015-71/宝尼_B132DT015-71", eModelType.Male, eClothType.Upper, 200, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._underwear_selector.Add(new ClothInfo(clothid++, "宝尼B132DT016-90", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/BaoNi/Upper/B132DT016-90/宝尼_B132DT016-90", eModelType.Male, eClothType.Upper, 200, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._underwear_selector.Add(new ClothInfo(clothid++, "宝尼B132DT017-00", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/BaoNi/Upper/B132DT017-00/宝尼_B132DT017-00", eModelType.Male, eClothType.Upper, 200, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._underwear_selector.Add(new ClothInfo(clothid++, "宝尼B132DT017-12", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/BaoNi/Upper/B132DT017-12/宝尼_B132DT017-12", eModelType.Male, eClothType.Upper, 200, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._underwear_selector.Add(new ClothInfo(clothid++, "宝尼B132DT021-00", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/BaoNi/Upper/B132DT021-00/宝尼_B132DT021-00", eModelType.Male, eClothType.Upper, 200, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._underwear_selector.Add(new ClothInfo(clothid++, "宝尼B132DT022-11", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/BaoNi/Upper/B132DT022-11/宝尼_B132DT022-11", eModelType.Male, eClothType.Upper, 200, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			// These three T-shirts carry ten, eight and ten colour labels, unlike the rest of the
			// male underwear list.
			_body_male._underwear_selector.Add(new ClothInfo(clothid++, "品牌T恤01", "assetbundles" + g_demo_cloth_p1_path + "/male/cloth/yiruyi/Upper/xk0049/yiruyi_xk0049", eModelType.Male, eClothType.Upper, 200, eClothIsTop.Top, 0, colors10, eAutoSkinMeshType.Body));
			_body_male._underwear_selector.Add(new ClothInfo(clothid++, "品牌T恤02", "assetbundles" + g_demo_cloth_p1_path + "/male/cloth/yiruyi/Upper/xk0050/yiruyi_xk0050", eModelType.Male, eClothType.Upper, 200, eClothIsTop.Top, 0, colors8, eAutoSkinMeshType.Body));
			_body_male._underwear_selector.Add(new ClothInfo(clothid++, "品牌T恤03", "assetbundles" + g_demo_cloth_p1_path + "/male/cloth/yiruyi/Upper/xk0051/yiruyi_xk0051", eModelType.Male, eClothType.Upper, 200, eClothIsTop.Top, 0, colors10, eAutoSkinMeshType.Body));
			_body_male._underwear_selector.Add(new ClothInfo(clothid++, "ABSURDLOGIC SZ0003", "assetbundles" + g_demo_cloth_p1_path + "/male/cloth/ABSURDLOGIC/Upper/ABSZ0003/ABSURDLOGIC_ABSZ0003", eModelType.Male, eClothType.Upper, 200, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_male._underwear_selector.Add(new ClothInfo(clothid++, "ABSURDLOGIC SZ0007", "assetbundles" + g_demo_cloth_p1_path + "/male/cloth/ABSURDLOGIC/Upper/ABSZ0007/ABSURDLOGIC_ABSZ0007", eModelType.Male, eClothType.Upper, 200, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_male._underwear_selector.Add(new ClothInfo(clothid++, "ABSURDLOGIC SZ0008", "assetbundles" + g_demo_cloth_p1_path + "/male/cloth/ABSURDLOGIC/Upper/ABSZ0008/ABSURDLOGIC_ABSZ0008", eModelType.Male, eClothType.Upper, 200, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));

			// Male shirts use layer 300 and eClothIsTop.Top, as the female shirt list does.
			_body_male._shirt_selector.Add(new ClothInfo(clothid++, "力驼LT-A013", "assetbundles" + g_demo_cloth_p3_path + "/male/cloth/JEEDHC/Upper/LT-A013/JEEDHC_LT-A013", eModelType.Male, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._shirt_selector.Add(new ClothInfo(clothid++, "力驼A013013", "assetbundles" + g_demo_cloth_p3_path + "/male/cloth/JEEDHC/Upper/LT-A013013/JEEDHC_LT-A013013", eModelType.Male, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._shirt_selector.Add(new ClothInfo(clothid++, "力驼HCBD3C034", "assetbundles" + g_demo_cloth_p3_path + "/male/cloth/JEEDHC/Upper/LT-HCBD3C034/JEEDHC_LT-HCBD3C034", eModelType.Male, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._shirt_selector.Add(new ClothInfo(clothid++, "力驼HCKD3C015-016C", "assetbundles" + g_demo_cloth_p3_path + "/male/cloth/JEEDHC/Upper/LT-HCKD3C015-016C/JEEDHC_LT-HCKD3C015-016C", eModelType.Male, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._shirt_selector.Add(new ClothInfo(clothid++, "力驼A013011", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Upper/LT-A013011/JEEDHC_LT-A013011", eModelType.Male, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._shirt_selector.Add(new ClothInfo(clothid++, "力驼A013", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Upper/LT-A013/JEEDHC_LT-A013", eModelType.Male, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._shirt_selector.Add(new ClothInfo(clothid++, "力驼A013012", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Upper/LT-A013012/JEEDHC_LT-A013012", eModelType.Male, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._shirt_selector.Add(new ClothInfo(clothid++, "力驼A013013", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Upper/LT-A013013/JEEDHC_LT-A013013", eModelType.Male, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._shirt_selector.Add(new ClothInfo(clothid++, "力驼A013015", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Upper/LT-A013015/JEEDHC_LT-A013015", eModelType.Male, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._shirt_selector.Add(new ClothInfo(clothid++, "力驼A013016", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Upper/LT-A013016/JEEDHC_LT-A013016", eModelType.Male, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._shirt_selector.Add(new ClothInfo(clothid++, "力驼A013019", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Upper/LT-A013019/JEEDHC_LT-A013019", eModelType.Male, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._shirt_selector.Add(new ClothInfo(clothid++, "力驼A013026", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Upper/LT-A013026/JEEDHC_LT-A013026", eModelType.Male, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._shirt_selector.Add(new ClothInfo(clothid++, "力驼HCBD3C035", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Upper/LT-HCBD3C035/JEEDHC_LT-HCBD3C035", eModelType.Male, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._shirt_selector.Add(new ClothInfo(clothid++, "力驼013029-1", "assetbundles" + g_demo_cloth_p2_path + "/male/cloth/JEEDHC/Upper/LT013029-1/JEEDHC_LT013029-1", eModelType.Male, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
			_body_male._shirt_selector.Add(new ClothInfo(clothid++, "ABSURDLOGIC MAJIA", "assetbundles" + g_demo_cloth_p1_path + "/male/cloth/ABSURDLOGIC/Upper/ABSZ00011/ABSURDLOGIC_ABSZ00011", eModelType.Male, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_male._shirt_selector.Add(new ClothInfo(clothid++, "ABSURDLOGIC ABSZ00011", "assetbundles" + g_demo_cloth_p1_path + "/male/cloth/ABSURDLOGIC/Upper/ABSZ00010/ABSURDLOGIC_ABSZ00010", eModelType.Male, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_male._shirt_selector.Add(new ClothInfo(clothid++, "衬衣01", "assetbundles" + g_demo_cloth_p1_path + "/male/cloth/other/Upper/shirt/other_shirt", eModelType.Male, eClothType.Upper, 300, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
            
            // The single male suit passes eClothIsTop.Top. Being a Suit, it still causes
            // ShowFullBody before it is applied.
            _body_male._lifu_selector.Add(new ClothInfo(clothid++, "西装套装", "assetbundles" + g_demo_cloth_p13_path + "/male/cloth/KaDanDiNuo/Suit/23001/卡丹狄诺_23001", eModelType.Male, eClothType.Suit, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.BodyPlusUnder));
		
			// Layer 0 entries in this list get no fitting. The two entries at layer 71 fall in the
			// 71 to 80 range and are fitted to the head through SetupHat when visible.
			_body_male._neck_selector.Add(new ClothInfo(clothid++, "领带", "assetbundles" + g_demo_cloth_p7_path + "/male/cloth/TangSiYuan/peishi/1/唐丝源_1", eModelType.Male, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_male._neck_selector.Add(new ClothInfo(clothid++, "帽子1", "assetbundles" + g_demo_cloth_p7_path + "/male/cloth/BaoHuLu/peishi/46120311/宝葫芦_46120311", eModelType.Male, eClothType.Accessories, 71, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_male._neck_selector.Add(new ClothInfo(clothid++, "帽子2", "assetbundles" + g_demo_cloth_p7_path + "/male/cloth/BaoHuLu/peishi/46131208/宝葫芦_46131208", eModelType.Male, eClothType.Accessories, 71, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_male._neck_selector.Add(new ClothInfo(clothid++, "相机带1", "assetbundles" + g_demo_cloth_p3_path + "/male/cloth/pixxel freak/peishi/PFXJD0001/pixxel freak_PFXJD0001", eModelType.Male, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_male._neck_selector.Add(new ClothInfo(clothid++, "相机带2", "assetbundles" + g_demo_cloth_p3_path + "/male/cloth/pixxel freak/peishi/PFXJD0002/pixxel freak_PFXJD0002", eModelType.Male, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_male._neck_selector.Add(new ClothInfo(clothid++, "相机带3", "assetbundles" + g_demo_cloth_p3_path + "/male/cloth/pixxel freak/peishi/PFXJD0003/pixxel freak_PFXJD0003", eModelType.Male, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_male._neck_selector.Add(new ClothInfo(clothid++, "相机带4", "assetbundles" + g_demo_cloth_p3_path + "/male/cloth/pixxel freak/peishi/PFXJD0004/pixxel freak_PFXJD0004", eModelType.Male, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_male._neck_selector.Add(new ClothInfo(clothid++, "相机带5", "assetbundles" + g_demo_cloth_p3_path + "/male/cloth/pixxel freak/peishi/PFXJD0005/pixxel freak_PFXJD0005", eModelType.Male, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_male._neck_selector.Add(new ClothInfo(clothid++, "相机带6", "assetbundles" + g_demo_cloth_p3_path + "/male/cloth/pixxel freak/peishi/PFXJD0006/pixxel freak_PFXJD0006", eModelType.Male, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_male._neck_selector.Add(new ClothInfo(clothid++, "相机带7", "assetbundles" + g_demo_cloth_p3_path + "/male/cloth/pixxel freak/peishi/PFXJD0007/pixxel freak_PFXJD0007", eModelType.Male, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));
			_body_male._neck_selector.Add(new ClothInfo(clothid++, "相机带8", "assetbundles" + g_demo_cloth_p3_path + "/male/cloth/pixxel freak/peishi/PFXJD0008/pixxel freak_PFXJD0008", eModelType.Male, eClothType.Accessories, 0, eClothIsTop.Top, 0, colors, eAutoSkinMeshType.Body));

			// Every male shoe entry passes 5 after the flag. This first one is created with
			// eClothType.Accessories and layer 7. OnSelectedClothChanged therefore treats it as an
			// accessory outside every tested range rather than calling SetupShoes for it.
			_body_male._shoe_selector.Add(new ClothInfo(clothid++, "皮带", "assetbundles" + g_demo_cloth_p6_path + "/male/cloth/MengTeLunSi/Peishi/2573505-63/蒙特伦斯_2573505-63", eModelType.Male, eClothType.Accessories, 7, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_male._shoe_selector.Add(new ClothInfo(clothid++, "李宁ALCG161-1", "assetbundles" + g_demo_cloth_p11_path + "/male/cloth/LiNing/Shoe/ALCG161-1/李宁_ALCG161_1", eModelType.Male, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_male._shoe_selector.Add(new ClothInfo(clothid++, "李宁ALCG161-2", "assetbundles" + g_demo_cloth_p11_path + "/male/cloth/LiNing/Shoe/ALCG161-2/李宁_ALCG161_2", eModelType.Male, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_male._shoe_selector.Add(new ClothInfo(clothid++, "李宁ALCG163-5", "assetbundles" + g_demo_cloth_p10_path + "/male/cloth/LiNing/Shoe/ALCG163-5/李宁_ALCG163-5", eModelType.Male, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_male._shoe_selector.Add(new ClothInfo(clothid++, "李宁ALCG163-1", "assetbundles" + g_demo_cloth_p9_path + "/male/cloth/LiNing/Shoe/ALCG163-1/李宁_ALCG163-1", eModelType.Male, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_male._shoe_selector.Add(new ClothInfo(clothid++, "李宁ALCG163-2", "assetbundles" + g_demo_cloth_p9_path + "/male/cloth/LiNing/Shoe/ALCG163-2/李宁_ALCG163-2", eModelType.Male, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_male._shoe_selector.Add(new ClothInfo(clothid++, "李宁ALCG163-4", "assetbundles" + g_demo_cloth_p9_path + "/male/cloth/LiNing/Shoe/ALCG163-4/李宁_ALCG163-4", eModelType.Male, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_male._shoe_selector.Add(new ClothInfo(clothid++, "皮鞋", "assetbundles" + g_demo_cloth_p6_path + "/male/cloth/MengTeLunSi/Shoe/2561101-01/蒙特伦斯_2561101-01", eModelType.Male, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_male._shoe_selector.Add(new ClothInfo(clothid++, "皮鞋", "assetbundles" + g_demo_cloth_p6_path + "/male/cloth/MengTeLunSi/Shoe/2561101-64/蒙特伦斯_2561101-64", eModelType.Male, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_male._shoe_selector.Add(new ClothInfo(clothid++, "皮鞋", "assetbundles" + g_demo_cloth_p6_path + "/male/cloth/MengTeLunSi/Shoe/2562101-64/蒙特伦斯_2562101-64", eModelType.Male, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_male._shoe_selector.Add(new ClothInfo(clothid++, "皮鞋", "assetbundles" + g_demo_cloth_p6_path + "/male/cloth/MengTeLunSi/Shoe/2562104-01/蒙特伦斯_2562104-01", eModelType.Male, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
			_body_male._shoe_selector.Add(new ClothInfo(clothid++, "皮鞋", "assetbundles" + g_demo_cloth_p6_path + "/male/cloth/MengTeLunSi/Shoe/2562113-72/蒙特伦斯_2562113-72", eModelType.Male, eClothType.Shoe, 0, eClothIsTop.Down, 5, colors, eAutoSkinMeshType.Body));
            #endregion
			// To avoid no cloth to show 
            ShowModel(_model_type);
        }
        // Notify OBJ-C
        ISirenCallObjC.OnUnityInitDone();

        // The flag becomes true only after OnUnityInitDone has been sent. Code that polls
        // _is_inited therefore sees true only once the native side has been notified.
        _is_inited = true;
	}

	/// <summary>
	/// Forwards the request to the DressingRoom object found in Start. SendMessage calls every
	/// method of that name on that object's MonoBehaviours. With Unity's default options, a missing
	/// receiver logs an error instead of throwing.
	/// </summary>
	public void HideStatureTip()
	{
		_dressing_room_ui.SendMessage("HideStatureTip");
	}  

	/// <summary>
	/// The int travels as SendMessage's single argument, so the receiving method on DressingRoom
	/// must take one parameter of a compatible type.
	/// </summary>
	public void SetCameraBlurValue(int v)
	{
		_dressing_room_ui.SendMessage("SetCameraBlurValue", v);
	}

	/// <summary>
	/// The cloth is passed through to the DressingRoom receiver; this class changes none of its own
	/// state here. ShowClothDressed below follows the same pattern.
	/// </summary>
	public void HideClothDressed(Cloth cloth)
	{
		 _dressing_room_ui.SendMessage("HideClothDressed", cloth);
	}

	/// <summary>
	/// Mirrors HideClothDressed, passing the cloth to a differently named receiver.
	/// </summary>
	public void ShowClothDressed(Cloth cloth)
	{
		_dressing_room_ui.SendMessage("ShowClothDressed", cloth);
	}

    // Change Stage:
    // 舞台配置(0)
    // 慢动作配置(1)
	public void SetRunMode(int mode)
	{
		// Mode 0 shows the main stage and hides the alternate one, and mode 1 does the reverse.
		// Any other value changes nothing. The main stage is whatever _cur_stage holds at the
		// time, so after SetStage it is the newly set object that gets toggled.
		if(mode == 0)
		{
			_cur_stage.SetActive(true);
			_cur_stage_changestature.SetActive(false);
		}
		else if(mode == 1)
		{
			_cur_stage.SetActive(false);
			_cur_stage_changestature.SetActive(true);
		}
	}
	
	/// <summary>
	/// Stores the requested body type, points _cur_body at the matching BodyManager, hides the
	/// other body, shows the chosen one, and then notifies the native side through ISirenCallObjC.
	/// Any value other than Female selects the male body.
	/// </summary>
	public void ShowModel(eModelType type)
	{
		// Runs before the swap, so a stature tip shown for the previous body does not remain on
		// screen over the new one.
		HideStatureTip();
		
		_model_type = type;

		if(_model_type == eModelType.Female)
		{
			// Changing _cur_body redirects every later cloth callback, refresh and T-stage request
			// to this body. Clothes already set up on the now-hidden body are not touched here.
			_cur_body = _body_female;
			// The other body is hidden before the chosen one is shown, so both are never visible
			// at the same time during the switch.
			_body_male.ShowBody(false);
			_body_female.ShowBody(true);
		}
		else
		{
			_cur_body = _body_male;
			_body_female.ShowBody(false);
			_body_male.ShowBody(true);
		}

		// Notify OBJ-C
		ISirenCallObjC.OnChangeModelDone();
	}

    // Update cloth physics
	void Update()
	{
		// The list is fetched again every frame, so clothes added or removed since the previous
		// frame are included. ClothUpdate then runs once per cloth, in list order.
		Cloth[] cls = ClothManager.GetClothList();
		foreach(Cloth c in cls)
		{
			c.ClothUpdate();
		}
	}

    // Used for test, checking available font size, changing between stages, setting sample cloth
    // and other stuff
    #region Demo use
    private void OnGUI()
	{
		// All demo UI is skipped when g_is_demo is false, so none of the fonts, body GUI or
		// buttons below are drawn in a normal run.
		if(!g_is_demo)
			return;
		
		// Nothing is drawn while WaitingControl reports busy. This also means the model and stage
		// buttons cannot be pressed while it is busy.
		if(WaitingControl._is_busy)
			return;
		
		// Examples: a vertical scale of 2.0 selects the huge font for labels, boxes and buttons. A
		// scale of 1.5 gives mid labels with large boxes and buttons. A scale of 0.75 gives the
		// mid font for all three.
		if(BodyManager.g_screen_scale.y >= 2)
		{
			GUI.skin.label.font		= _huge_font;
			GUI.skin.box.font		= _huge_font;
			GUI.skin.button.font	= _huge_font;
		}
		else if(BodyManager.g_screen_scale.y >= 1)
		{
			GUI.skin.label.font		= _mid_font;
			GUI.skin.box.font		= _large_font;
			GUI.skin.button.font	= _large_font;
		}
		else
		{
			GUI.skin.label.font		= _mid_font;
			GUI.skin.box.font		= _mid_font;
			GUI.skin.button.font	= _mid_font;
		}
		
		// GUIStyle is a reference type, so setting fields on hsthumb changes the skin's own style
		// object, and the assignment back stores that same object. Both slider heights are fixed
		// at 16 pixels whatever the screen scale.
		GUIStyle hsthumb = GUI.skin.horizontalSliderThumb;
		hsthumb.contentOffset					= Vector2.zero;
		hsthumb.fixedHeight 					= 16;
		GUI.skin.horizontalSliderThumb			= hsthumb;
		
		GUIStyle hs = GUI.skin.horizontalSlider;
		hs.fixedHeight							= 16;
		GUI.skin.horizontalSlider				= hs;
		
		// Body-specific demo GUI is drawn by the BodyManager that matches _model_type, before the
		// shared buttons below.
		if(_model_type == eModelType.Female)
			_body_female.OnSelfGUI();		
		else
			_body_male.OnSelfGUI();



		// BodyManager.g_show_ui gates the shared buttons separately from the g_is_demo check
		// above; both must be true for the buttons to appear.
		if(BodyManager.g_show_ui)
		{
			// The button label names the body currently shown, while pressing it requests the
			// other body.
			string str = "女人体";
			if(_model_type == eModelType.Male)
				str = "男人体";

			// change between female and male
			if(GUI.Button(new Rect(430 *BodyManager.g_screen_scale.x, 850 * BodyManager.g_screen_scale.y, 200 *BodyManager.g_screen_scale.x, 44 * BodyManager.g_screen_scale.y), str))
			{
                // The request carries the opposite enum value: when the male body is shown, it
                // sends the Female value, and the other way round. The switch goes through
                // ISiren.ChangeModel as a JSON string rather than calling ShowModel from here.
                JSONObject json_model = new JSONObject(JSONObject.Type.OBJECT);
				if(_model_type == eModelType.Male)
				{
					json_model.AddField("type", (int)eModelType.Female);
				} 
				else 
				{
                    json_model.AddField("type", (int)eModelType.Male);
				}
                ISiren.Instance.ChangeModel(json_model.ToString());
			}
			
			// Stage
			if(GUI.Button(new Rect(430 *BodyManager.g_screen_scale.x, 900 * BodyManager.g_screen_scale.y, 200 *BodyManager.g_screen_scale.x, 44 * BodyManager.g_screen_scale.y),
			              "场景"+_cur_stage_index))
			{
				// The index advances and then wraps. With 20 URLs, a press at index 19 gives 20,
				// which is reduced to 0. The first press after start shows index 1, so index 0 is
				// only requested after a full cycle.
				_cur_stage_index++;
				if(_cur_stage_index >= _stage_url.Length)
				{
					_cur_stage_index -= _stage_url.Length;
				}

                // Builds the stage request as a JSON object and passes it to ChangeStage on the
                // ISiren component found in Start.
                JSONObject json_stage = new JSONObject(JSONObject.Type.OBJECT);
                json_stage.AddField("id", _cur_stage_index);
                // Both the name and the button caption come from the same prefix string plus the
                // current index.
                json_stage.AddField("name", "场景" + _cur_stage_index);
                json_stage.AddField("url", _stage_url[_cur_stage_index]);
                // isimage is always 1 here, for local files, web images and bundle paths alike;
                // the receiver decides how each URL is loaded.
                json_stage.AddField("isimage", 1);
                _siren.ChangeStage(json_stage.ToString());
			}

			// The T-stage button is placed at the same height as the stage button but at the left
			// edge, scaled the same way.
			if(GUI.Button(new Rect(10 *BodyManager.g_screen_scale.x, 900 * BodyManager.g_screen_scale.y, 200 *BodyManager.g_screen_scale.x, 44 * BodyManager.g_screen_scale.y), "T台"))
			{
				// Passes true to GoTShow on whichever body is current, so _cur_body must already
				// have been set by ShowModel.
				_cur_body.GoTShow(true);
			}
		}
	}
    #endregion

    // Change stage to another object
    //cur_stage:场景GameObject
	public void SetStage(GameObject new_gameobject)
	{
		// The previous stage is hidden before the reference is replaced, and the hide is skipped
		// when no stage is set. new_gameobject must not be null, because SetActive is called on it
		// without a check.
		if(_cur_stage != null)
			_cur_stage.SetActive(false);
		
		// After this assignment, SetRunMode toggles the new stage rather than the one found by
		// name in Start.
		_cur_stage = new_gameobject;
		_cur_stage.SetActive(true);
	}

    // Callback for cloth be changed
	public void OnSelectedClothChanged(Cloth cloth)
	{
		// Called through ClothManager.on_cloth_changed with the garment that changed, or with
		// null. The cloth list is read before any fitting, so the triangle passes at the end work
		// on the same snapshot.
		Cloth[] cls = ClothManager.GetClothList();

		if(cloth == null)
		{
			// With no cloth given, the feet return to angle 0.0. The triangle cutting below still
			// runs.
			_cur_body.SetFootAngle(0.0f);
		}
		else
		{
		
			// Correction necessary arguments for chosen cloth
			if(cloth._cloth_type == eClothType.Shoe) // Shoe
			{
				// A hidden shoe resets the foot angle to 0.0. A visible shoe is first fitted to
				// the toe bones at indices 0 and 1, using their original positions and rotations,
				// and then the body's foot angle is set from the shoe's _footangle. The fitting
				// comes first so the shoe is positioned against the toes before the angle changes.
				if(cloth.IsVisible())
				{
					cloth.SetupShoes(_cur_body.GetFootToe(0), _cur_body.GetFootToe(1), 
					                     _cur_body.GetToeOrigPos(0), _cur_body.GetToeOrigPos(1),
					                     _cur_body.GetToeOrigRotation(0), _cur_body.GetToeOrigRotation(1));
					     _cur_body.SetFootAngle(cloth._footangle);
				}
				else
				{
					_cur_body.SetFootAngle(0.0f);
				}
			}
			else if(cloth._cloth_type == eClothType.Accessories)
			{
				// Accessories are dispatched by _layer into three ranges; any other layer, such as
				// 0, 7, 11 or 51, gets no fitting. For example, a bag at layer 251 calls SetupBag
				// with false as its last argument because 251 is not below 250, while one at layer
				// 201 passes true.
				if(cloth._layer >= 201 && cloth._layer <= 300) // Bag
				{
					if(cloth.IsVisible())
					{
						cloth.SetupBag(_cur_body.GetHand(0), _cur_body.GetHand(1), 
						                  _cur_body.GetHandOrigPos(0), _cur_body.GetHandOrigPos(1),
						                  _cur_body.GetHandOrigRotation(0), _cur_body.GetHandOrigRotation(1), 
						                  cloth._layer<250);
					}
				}
				else if(cloth._layer >= 91 && cloth._layer <= 100) // Glass
				{
					if(cloth.IsVisible())
					{
						// Glasses and hats are both attached to the head using its original
						// position and rotation; only the setup method called on the cloth
						// differs.
						cloth.SetupGlass(_cur_body.GetHead(),
										 _cur_body.GetHeadOrigPos(),
										 _cur_body.GetHeadOrigRotation());
					}
				}
				else if(cloth._layer >= 71 && cloth._layer <= 80)
				{
					if(cloth.IsVisible())
					{
						// Reached for layers 71 to 80. Like the other fittings, it runs only while
						// the cloth is visible.
						cloth.SetupHat(_cur_body.GetHead(),
										 _cur_body.GetHeadOrigPos(),
										 _cur_body.GetHeadOrigRotation());
					}
				}
			}
		}

		// The body's hidden triangles are recomputed first. The indices still visible on the body
		// are then used to trim every cloth, so the cloth passes depend on this result.
		_cur_body.CutModelInsideTriangles();
		int[] triangles = _cur_body.GetModelResidualTrianglesIndex();
		
		// Every cloth is reset to show all its triangles before any cloth is cut, so cuts made for
		// an earlier outfit do not carry over into this one.
		foreach(Cloth item in cls)
		{
			item.ShowAllTriangles();
		}

		foreach(Cloth item in cls)
		{
			// Every cloth receives the same index array taken from the body.
			item.CutInsideTriangles(triangles);
		}

		// RefreshBody is started only if WaitingControl is idle at this moment. If it is busy,
		// this call schedules no refresh at all.
		if(!WaitingControl._is_busy)
			StartCoroutine("RefreshBody");
	}

	/// <summary>
	/// Waits in steps of 0.1 seconds while WaitingControl is busy, then lets the current
	/// BodyManager react to the change. _cur_body is read only after the wait, so a ShowModel call
	/// during the wait sends the refresh to the newly shown body.
	/// </summary>
	public System.Collections.IEnumerator RefreshBody()
	{
		while(WaitingControl._is_busy)
		{
			yield return new WaitForSeconds(0.1f);
		}

		_cur_body.OnSelectedClothChanged();
	}

	/// <summary>
	/// Registered in Start as ClothManager.on_cloth_before_changed, so it runs before the change
	/// that later triggers OnSelectedClothChanged.
	/// </summary>
	public void OnSelectedClothBeforeChanged(Cloth cloth)
	{
		// A null cloth, a suit, an under garment or an other item brings the full body back before
		// the change. Other types leave the current body cutting as it is.
		if(cloth == null || cloth._cloth_type == eClothType.Suit || cloth._cloth_type == eClothType.Under || cloth._cloth_type == eClothType.other)
		{
			// _cur_body must already be set here, because ShowFullBody is called on it directly.
			_cur_body.ShowFullBody();
		}
	}

    // Set image on T-stage
	public void SetTShowImage(string path)
	{
		// The 0×0 texture is made once and resized by each LoadImage. The same texture is shared
		// by the stage and door renderers.
		byte[] bytes = AssetInfo.GetBytesFromFile(path);
		// The file bytes come from AssetInfo.GetBytesFromFile. Texture2D.LoadImage then decodes
		// PNG or JPG data and resizes the texture to the image's own dimensions, which is why a 0
		// by 0 starting size is enough.
		if (_TShow_texture == null)
		{
			_TShow_texture = new Texture2D(0, 0);
		}
		// Every call after the first reloads into this same texture, so the image shown on both
		// renderers is replaced in place.
		_TShow_texture.LoadImage(bytes);
        // Reading Renderer.material gives each renderer its own material instance. Both instances
        // point at the one shared texture, so a later reload updates the stage and the door
        // together.
        _TShow_renderer.material.mainTexture = _TShow_texture;
        _TShow_Door_renderer.material.mainTexture = _TShow_texture;
	}
}
