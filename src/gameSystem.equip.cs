using System;
using System.Collections.Generic;

public partial class gameSystem {
	void menu_skill_soubi_draw(GameLib app) { }
	void menu_skill_soubi_ret(GameLib app) { }
	void menu_skill_init(GameLib app) { }
	void menu_stat_skill_init(GameLib app) { }
	// The equipment screen's camera and 3D preview.
	UnityEngine.Vector3 _cam;
	UnityEngine.Quaternion _rot;
	float field_of_view;
}
