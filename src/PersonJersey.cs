/*
 * Holds a static table that maps jersey keys to a display name, a texture id and a tint colour,
 * and resolves a key to its entry. PersonLooks.SetStyle calls GetJersey, loads the texture from
 * "Image/Player/Jersey/" plus picId into the jersey material, and sets the tint on the
 * "_TieTuYanSe" shader property. Unknown keys fall back to the table's first entry.
 */
using UnityEngine;
using System.Collections.Generic;

//设置球衣模型球衣的材质图
public class PersonJersey  {

	/// <summary>
	/// One table row. Instances live in the static dictionary and GetJersey returns them by
	/// reference, so changing a field on a returned Jersey changes it for every later lookup of
	/// that key.
	/// </summary>
	public class Jersey {
		public string jerseyName;
		/// <summary>
		/// This is a resource name under Image/Player/Jersey/, not a count. Several rows share the
		/// same value, so those keys load one texture and differ only by color.
		/// </summary>
		public string picId;
		/// <summary>
		/// This is the tint sent to the shader. The three-argument Color constructor leaves alpha
		/// at 1.
		/// </summary>
		public Color color;

		public Jersey(string n,string p,Color c){
			jerseyName = n;
			picId = p;
			color = c;
		}
	}

	/// <summary>
	/// Keys use the default case-sensitive string comparer, so callers must match each key's exact
	/// spelling and case. Colour components are written as a byte value over 256 or 255: 46f/256f
	/// is about 0.18, and 255f/256f is about 0.996, while 255f/255f is exactly 1. A collection
	/// initialiser calls Add, so a duplicate key throws when the class is first initialised.
	/// </summary>
	public static Dictionary<string,Jersey> JerseyData = new Dictionary<string,Jersey>(){
		{"RealMadrid",new Jersey("皇马","2",new Color(1f,1f,1f))},
		{"Bayern",new Jersey("拜仁","2",new Color(0.73f,0f,0f))},
		{"ACmilan" ,new Jersey("AC米兰","3",new Color(1f,0f,0f))},
		{"Liverpool" ,new Jersey("利物浦","1",new Color(1f,0f,0f))},
		{"Chelsea" ,new Jersey("切尔西","2",new Color(0.22f,0.58f,1f))},
		{"manchen" ,new Jersey("曼城","manchen",new Color(1f,1f,1f))},
		{"basa" ,new Jersey("巴萨","basa",new Color(1f,1f,1f))},
		{"INTERmilan" ,new Jersey("国米","guomi",new Color(1f,1f,1f))},
		{"Bali" ,new Jersey("大巴黎","4",new Color(0.29f,0.41f,0.55f))},
		{"Dortmund" ,new Jersey("多特蒙德","1",new Color(1f,0.89f,0f))},
		{"FCSeoul" ,new Jersey("FC首尔","1",new Color(46f/256f,44f/256f,43f/256f))},
		{"AlAin" ,new Jersey("阿尔艾茵","2",new Color(132f/256f,60f/256f,163f/256f))},
		{"AlSadd" ,new Jersey("阿尔萨德","3",new Color(1f/256f,161f/256f,217f/256f))},
		{"Argentina" ,new Jersey("阿根廷联队","1",new Color(46f/256f,44f/256f,43f/256f))},
		{"AJAX" ,new Jersey("阿贾克斯","1",new Color(207f/256f,8f/256f,18f/256f))},
		{"Arsenal" ,new Jersey("阿森纳","2",new Color(247f/256f,237f/256f,72f/256f))},
		{"Everton" ,new Jersey("埃弗顿","1",new Color(2f/256f,48f/256f,168f/256f))},
		{"PSV" ,new Jersey("埃因霍温","2",new Color(254f/256f,0f/256f,1f/256f))},
		{"Brazil" ,new Jersey("巴西联队","2",new Color(248f/256f,194f/256f,0f/256f))},
		{"Beijing" ,new Jersey("北京国安","2",new Color(42f/256f,145f/256f,72f/256f))},
		{"Villarreal" ,new Jersey("比利亚雷亚尔","1",new Color(252f/256f,232f/256f,102f/256f))},
		{"Bilbao" ,new Jersey("毕尔巴鄂竞技","2",new Color(230f/256f,37f/256f,29f/256f))},
		{"Germany" ,new Jersey("德国联队","3",new Color(255f/255f,255f/255f,255f/255f))},
		{"Torino" ,new Jersey("都灵","1",new Color(122f/256f,29f/256f,31f/256f))},
		{"France" ,new Jersey("法国联队","2",new Color(44f/256f,42f/256f,185f/256f))},
		{"Feyenoord" ,new Jersey("费耶诺德","3",new Color(227f/256f,34f/256f,25f/256f))},
		{"Fiorentina" ,new Jersey("佛罗伦萨","1",new Color(102f/256f,12f/256f,100f/256f))},
		{"Guangzhou" ,new Jersey("广州恒大淘宝","2",new Color(230f/256f,44f/256f,61f/256f))},
		{"Guizhou" ,new Jersey("贵州人和","3",new Color(232f/256f,72f/256f,42f/256f))},
		{"Henan" ,new Jersey("河南建业","1",new Color(238f/256f,46f/256f,56f/256f))},
		{"Netherland" ,new Jersey("荷兰联队","2",new Color(1f,103f/256f,29f/256f))},
		{"Getafe" ,new Jersey("赫塔菲","3",new Color(81f/256f,97f/256f,192f/256f))},
		{"RealSociedad" ,new Jersey("皇家社会","1",new Color(230f/256f,44f/256f,61f/256f))},
		{"Lazio" ,new Jersey("拉齐奥","2",new Color(230f/256f,207f/256f,1f))},
		{"Lyon" ,new Jersey("里昂","1",new Color(141f/256f,162f/256f,196f/255f))},
		{"Liaoning" ,new Jersey("辽宁宏远","1",new Color(195f/256f,59f/256f,64f/256f))},
		{"ASRoma" ,new Jersey("罗马","2",new Color(186f/256f,36f/256f,47f/256f))},
		{"AtlMadrid" ,new Jersey("马德里竞技","3",new Color(186f/256f,44f/256f,64f/256f))},
		{"Malaga" ,new Jersey("马拉加","1",new Color(103f/256f,158f/256f,223f/256f))},
		{"Marseille" ,new Jersey("马赛","2",new Color(12f/256f,152f/256f,214f/256f))},
		{"ManUtd" ,new Jersey("曼联","3",new Color(240f/256f,8f/256f,0f))},
		{"Napoli" ,new Jersey("那不勒斯","1",new Color(39f/256f,81f/256f,167f/256f))},
		{"Southampton" ,new Jersey("南安普敦","2",new Color(237f/256f,26f/256f,59f/256f))},
		{"Newcastle" ,new Jersey("纽卡斯尔联","3",new Color(0f,0f,0f))},
		{"Portugal" ,new Jersey("葡萄牙联队","1",new Color(212f/256f,40f/256f,33f/256f))},
		{"Pohang" ,new Jersey("浦项制铁","2",new Color(232f/256f,86f/256f,73f/256f))},
		{"Tottenham" ,new Jersey("热刺","3",new Color(1f,1f,1f))},
		{"Celta" ,new Jersey("塞尔塔","1",new Color(117f/256f,195f/256f,238f/256f))},
		{"Sevilla" ,new Jersey("塞维利亚","2",new Color(224f/256f,43f/256f,35f/256f))},
		{"Schalke" ,new Jersey("沙尔克","3",new Color(27f/256f,56f/256f,148f/256f))},
		{"Shandong" ,new Jersey("山东鲁能","1",new Color(245f/256f,98f/256f,0f))},
		{"Tianjin" ,new Jersey("天津泰达","2",new Color(11f/256f,70f/256f,202f/256f))},
		{"Valencia" ,new Jersey("瓦伦西亚","3",new Color(255f/255f,255f/255f,255f/255f))},
		{"Verona" ,new Jersey("维罗纳","1",new Color(0f,0f,138f/256f))},
		{"Udinese" ,new Jersey("乌迪内斯","2",new Color(0f,0f,0f))},
		{"Uruguay" ,new Jersey("乌拉圭哥伦比亚联队","3",new Color(94f/256f,152f/256f,198f/256f))},
		{"Spain" ,new Jersey("西班牙联队","1",new Color(228f/256f,32f/256f,23f/256f))},
		{"WesternSydney" ,new Jersey("西部悉尼","2",new Color(223f/256f,45f/256f,43f/256f))},
		{"WestHam" ,new Jersey("西汉姆联","3",new Color(117f/256f,20f/256f,56f/256f))},
		{"Hilal" ,new Jersey("希拉尔","1",new Color(27f/256f,56f/256f,148f/256f))},
		{"Asia" ,new Jersey("亚洲联队","2",new Color(254f/256f,0f,0f))},
		{"Ittihad" ,new Jersey("伊蒂哈德","3",new Color(1f,1f,0f))},
		{"Italy" ,new Jersey("意大利联队","1",new Color(30f/256f,46f/256f,144f/256f))},
		{"England" ,new Jersey("英格兰联队","2",new Color(1f,1f,1f))},
		{"Juventus" ,new Jersey("尤文图斯","3",new Color(0f,0f,0f))},

		{"jiangsushuntian",new Jersey("江苏舜天","1",new Color(37f/256f,36f/256f,255f/256f))},
		{"shanghaishenhua",new Jersey("上海申花","2",new Color(20f/256f,0f/255f,1f))},
		{"shijiazhuangyongchang",new Jersey("石家庄永昌","3",new Color(0f/255f,0.2f,1f))},
		
		{"shanghaishanggang",new Jersey("上海上港","1",new Color(230f/256f,36f/256f,34f/256f))},
		{"lewokusen",new Jersey("勒沃库森","2",new Color(0.8f,0.1f,0f))},
		{"woerfusibao",new Jersey("沃尔夫斯堡","3",new Color(1f,1f,0.8f))},

		{"AGK",new Jersey("守门员A","1",new Color(0.20f,0.33f,0.51f))},
		{"BGK",new Jersey("守门员B","2",new Color(1f,0.8f,0f))},

		{"CM",new Jersey("重名","2",new Color(0f,0.8f,0.3f))}
	};

	/// <summary>
	/// Returns the shared row for shirt_logo. When the key is absent it returns the table's first
	/// row and logs a warning with the bad key. A null key makes ContainsKey throw instead of
	/// falling back.
	/// </summary>
	static public Jersey GetJersey(string shirt_logo){
		// The default is read before the check, so a miss still yields a usable texture and color.
		// This indexer throws if that key is ever removed from the table.
		Jersey pj = JerseyData["RealMadrid"];
		if (JerseyData.ContainsKey(shirt_logo))
		{
			pj = JerseyData[shirt_logo];
		} else {
			Debug.LogWarning("球衣错误:" + shirt_logo);
		}
		return pj;
	}
}
