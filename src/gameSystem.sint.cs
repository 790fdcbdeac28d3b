using System;
using System.Collections.Generic;
using System.Globalization;

public partial class gameSystem {
	// A 32-bit value in two short cells: the low 16 bits (unsigned) in the first cell, the high 16 bits in the second.
	int sint_get(GameLib app, short[] arr, int i) => sint_get2(app, arr, i, i + 1);
	int sint_get2(GameLib app, short[] arr, int lo, int hi) => (ushort)arr[lo] | (arr[hi] << 16);
	void sint_add(GameLib app, short[] arr, int i, int add) { sint_add2(app, arr, i, i + 1, add); }
	void sint_add2(GameLib app, short[] arr, int lo, int hi, int add) {
		int v = sint_get2(app, arr, lo, hi) + add;
		arr[lo] = unchecked((short)v);
		arr[hi] = unchecked((short)(v >> 16));
	}
	int sint_cmp(GameLib app, short[] arr, int idx, int value) => sint_get(app, arr, idx).CompareTo(value) switch { < 0 => -1, > 0 => 1, _ => 0 };
	int sint_cmp2(GameLib app, short[] arr, int lo, int hi, int value) => sint_get2(app, arr, lo, hi).CompareTo(value) switch { < 0 => -1, > 0 => 1, _ => 0 };
	// Bit `bit` of the block of `cells` cells from b, 16 bits a cell (bit 0 = lowest bit of the first cell).
	int sint_bit_get(GameLib app, short[] arr, int b, int cells, int bit) => (arr[b + bit / 16] >> (bit % 16)) & 1;
	void sint_bit_set(GameLib app, short[] arr, int b, int cells, int bit, int val) {
		int i = b + bit / 16, m = 1 << (bit % 16);
		arr[i] = unchecked((short)(val != 0 ? (arr[i] & 0xffff) | m : arr[i] & ~m));
	}
	// Decimal with thousands commas.
	string get_str_large_num(GameLib app, int n, int flag) => n.ToString("#,0", CultureInfo.InvariantCulture);
	string get_str_small_num(GameLib app, int n, int mode) => n.ToString(CultureInfo.InvariantCulture);
	// Number of decimal digits (1 for 0, the sign not counted).
	int kazu_keta_get(GameLib app, int num) {
		long n = Math.Abs((long)num);
		int k = 1;
		while (n >= 10) { n /= 10; k++; }
		return k;
	}
}
