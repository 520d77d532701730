/*
 * Bit flags for navigation access keys, one bit per entrance or exit, so several combine in one
 * value; None is zero.
 */
using System;
[Flags]
public enum NavigationAccessKey
{
    None = 0,
	DarkroomEntrance = 1 << 0,
	DarkroomSecondFloor =  1 << 1,
	AdventureEntrance = 1 << 2,
	SummerEntrance = 1 << 3,
	SummerExit = 1 << 4,
	HairEntrance = 1 << 5,
	SolitudeEntrance = 1 << 6,
	SolitudeExit = 1 << 7,
	WinterEntrance = 1 << 8,
	DreamsEntrance = 1 << 9
}
