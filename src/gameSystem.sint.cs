using System;
using System.Collections.Generic;

public partial class gameSystem {
	int sint_get(GameLib app, short[] arr, int i) => 0;
	int sint_get2(GameLib app, short[] arr, int lo, int hi) => 0;
	void sint_add(GameLib app, short[] arr, int i, int add) { }
	void sint_add2(GameLib app, short[] arr, int lo, int hi, int add) { }
	int sint_cmp(GameLib app, short[] arr, int idx, int value) => 0;
	int sint_cmp2(GameLib app, short[] arr, int lo, int hi, int value) => 0;
	int sint_bit_get(GameLib app, short[] arr, int b, int cells, int bit) => 0;
	void sint_bit_set(GameLib app, short[] arr, int b, int cells, int bit, int val) { }
	string get_str_large_num(GameLib app, int n, int flag) => n.ToString();
	string get_str_small_num(GameLib app, int n, int mode) => n.ToString();
	int kazu_keta_get(GameLib app, int num) => 1;
}
