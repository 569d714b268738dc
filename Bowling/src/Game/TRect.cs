/*
 * Holds fixed tables of XNA Rectangle values, with an enum beside each table whose members name
 * its entries. A caller casts an enum member to int and uses it as the array index, so each enum's
 * member order must match its array's element order. The tables and enums are static and have no
 * methods, so nothing needs to be set up first.
 */
using System;
using Microsoft.Xna.Framework;

namespace Bowling.Game
{
	/// <summary>
	/// Every field is a public static array, so any code can write to the shared table entries.
	/// </summary>
	public static class TRect
	{
		/// <summary>
		/// Picks the outer slot of sRects, so its six members line up with the six inner arrays in
		/// the order shown.
		/// </summary>
		public enum TRectsType
		{
			WhiteBowlingBar,
			BlackBowlingBar,
			/// <summary>
			/// The Frame entry has nine 30x30 rectangles laid out as a 3x3 grid. The grid is stored
			/// row by row, with x at 534, 574, 622 and y at 7, 47, 95.
			/// </summary>
			Frame,
			WhiteBar,
			RedBar,
			SmallBlackFrame,
		}
		/// <summary>
		/// Jagged table indexed as sRects[(int)type][i]. Most inner arrays hold three rectangles,
		/// but Frame holds nine, so code that walks these arrays must use each inner array's own
		/// Length.
		/// </summary>
		public static Rectangle[][] sRects =
		{
			new Rectangle[]{new Rectangle(13,111,110,72),new Rectangle(123,111,11,72),new Rectangle(134,111,60,72)},
			new Rectangle[]{new Rectangle(13,188,110,72),new Rectangle(123,188,11,72),new Rectangle(134,188,60,72)},
			new Rectangle[]{new Rectangle(534,7,30,30),new Rectangle(574,7,30,30),new Rectangle(622,7,30,30),new Rectangle(534,47,30,30),new Rectangle(574,47,30,30),new Rectangle(622,47,30,30),new Rectangle(534,95,30,30),new Rectangle(574,95,30,30),new Rectangle(622,95,30,30)},
			new Rectangle[]{new Rectangle(227,111,25,72),new Rectangle(265,111,25,72),new Rectangle(309,111,25,72)},
			new Rectangle[]{new Rectangle(678,153,4,14),new Rectangle(688,153,4,14),new Rectangle(707,153,4,14)},
			new Rectangle[]{new Rectangle(315,280,35,60),new Rectangle(345,280,35,60),new Rectangle(386,280,35,60)},
		};

		/// <summary>
		/// Indexes sRect one to one, with 71 members for 71 rectangles. Adding, removing or
		/// reordering a member shifts every index after it and points it at the wrong rectangle.
		/// Appending a rectangle at the end of sRect along with the enum member keeps the existing
		/// indices valid.
		/// </summary>
		public enum TRectType
		{
			Circle,
			RoundRect,
			BigScoreBoard,
			SmallScoreBoard,
			ControlBar,
			Bowling,
			ThumbStick,
			LTRT,
			LB,
			RB,
			Release,
			Spin,
			Move,
			TurnLeft,
			TurnRight,
			HoldStart,
			Slash,
			DPadLeftRight,
			DPad,
			SmallRoundRect,
			GraySquare,
			TotalScore,
			MakeNewRecord,
			Next,
			ButtonA,
			ButtonB,
			ButtonX,
			ButtonY,
			Change,
			PlayerNumber,
			Name,
			ControlNumber,
			Select,
			Back,
			ButtonStart,
			UpArrow,
			DownArrow,
			LeftArrow,
			RightArrow,
			Champion,
			FirstRunnerUp,
			SecondRunnerUp,
			LinYuk,
			Navigate,
			WhiteRect,
			GoldPrize,
			SilverPrize,
			BronzePrize,
			ViewScoreTable,
			PlayAgain,
			BackToTitle,
			PowerBarOutBorder,
			DownKeyboard,
			DownShape1,
			UpKeyboard,
			UpShape,
			UpKeyboardBackground,
			UpKeyboardBar,
			DownKeyboardBackground,
			DownKeyboardBar,
			DownShape2,
			KeyBckSpace,
			KeyEsc,
			Key1,
			KeyReturn,
			Key2,
			KeyLeftRight,
			WhiteRanking,
			kGamepadControl,
			kKeyboardControl,
			kKeyEnter,
		}
		/// <summary>
		/// Looked up as sRect[(int)TRectType.X]. For example, ControlBar is member 4, so it maps to
		/// (731,0,295,291), and WhiteRect is member 44, so it maps to the 1x1 rectangle at
		/// (450,50).
		/// </summary>
		public static Rectangle[] sRect = 
		{
			new Rectangle(656,68,59,59),
			new Rectangle(387,12,94,113),
			new Rectangle(23,266,100,113),
			new Rectangle(145,270,62,68),
			new Rectangle(731,0,295,291),
			new Rectangle(605,133,50,50),
			new Rectangle(439,376,145,71),
			new Rectangle(607,363,154,86),
			new Rectangle(608,453,55,43),
			new Rectangle(668,453,55,43),
			new Rectangle(691,820,186,88),
			new Rectangle(788,919,220,97),
			new Rectangle(4,767,93,52),
			new Rectangle(274,767,143,52),
			new Rectangle(104,767,159,52),
			new Rectangle(432,767,257,52),
			new Rectangle(503,607,89,52),
			new Rectangle(600,194,54,54),
			new Rectangle(666,194,54,54),
			new Rectangle(225,270,69,68),
			new Rectangle(969,851,20,20),
			new Rectangle(6,445,209,53),
			new Rectangle(6,387,416,53),
			new Rectangle(698,607,80,52),
			new Rectangle(356,194,54,54),
			new Rectangle(416,194,54,54),
			new Rectangle(476,194,54,54),
			new Rectangle(536,194,54,54),
			new Rectangle(315,707,120,52),
			new Rectangle(5,707,133,52),
			new Rectangle(485,657,96,52),
			new Rectangle(559,557,180,52),
			new Rectangle(593,657,96,52),
			new Rectangle(599,707,87,52),
			new Rectangle(675,304,65,49),
			new Rectangle(357,132,43,50),
			new Rectangle(420,132,43,50),
			new Rectangle(483,132,43,50),
			new Rectangle(543,132,43,50),
			new Rectangle(2,626,230,76),
			new Rectangle(7,505,279,62),
			new Rectangle(3,565,299,62),
			new Rectangle(252,345,128,36),
			new Rectangle(453,707,129,52),
			new Rectangle(450,50,1,1),
			new Rectangle(451,261,65,99),
			new Rectangle(520,261,65,99),
			new Rectangle(590,261,65,99),
			new Rectangle(315,557,234,52),
			new Rectangle(315,657,150,52),
			new Rectangle(315,607,180,52),
			new Rectangle(1040,0,60,24),
			new Rectangle(1040,30,54,54),
			new Rectangle(1040,90,120,64),
			new Rectangle(1100,30,54,54),
			new Rectangle(1170,90,120,64),
			new Rectangle(1160,30,54,44),
			new Rectangle(1040,160,150,44),
			new Rectangle(1220,30,54,44),
			new Rectangle(1200,160,150,44),
			new Rectangle(1300,90,120,64),
			new Rectangle(1040,210,45,54),
			new Rectangle(1090,210,110,52),
			new Rectangle(1210,210,45,54),
			new Rectangle(1260,210,75,52),
			new Rectangle(1340,210,45,54),
			new Rectangle(1390,210,120,52),
			new Rectangle(1040,270,200,52),
			new Rectangle(1250,270,45,54),
			new Rectangle(1300,270,45,54),
			new Rectangle(1350,270,87,52),
		};

		/// <summary>
		/// Indexes sIconRects by position, with 13 members for 13 rectangles. Keep the order the
		/// same in both.
		/// </summary>
		public enum TIconType
		{
			Bowling,
			Strike,
			Spare,
			BlueBackgronud,
			BigLineBackground,
			SmallLineBackground,
			X,
			XBlur,
			Bagger,
			Double,
			Turkey,
			BowlingIcon,
			PerfectGame,
		}

		public enum TBigNumberType
		{
			Zero,
			One,
			Two,
			Three,
			Four,
			Five,
			Six,
			Seven,
			Eight,
			Nine,
		}
		public enum TSmallNumberType
		{
			Zero,
			One,
			Two,
			Three,
			Four,
			Five,
			Six,
			Seven,
			Eight,
			Nine,
		}
		/// <summary>
		/// Looked up as sIconRects[(int)TIconType.X]. For example, Strike is member 1, which gives
		/// (428,0,366,123).
		/// </summary>
		public static Rectangle[] sIconRects =
		{
			new Rectangle(0,0,427,148),
			new Rectangle(428,0,366,123),
			new Rectangle(687,689,338,116),
			new Rectangle(211,887,813,138),
			new Rectangle(475,422,550,84),
			new Rectangle(639,626,388,52),
			new Rectangle(300,152,226,227),
			new Rectangle(525,123,271,280),
			new Rectangle(799,0,226,115),
			new Rectangle(799,260,226,115),
			new Rectangle(799,130,226,115),
			new Rectangle(0,139,292,334),
			new Rectangle(577,508,448,120),
		};
		/// <summary>
		/// A digit d picks entry d, because TBigNumberType.Zero through Nine have the values 0
		/// through 9. Every entry is 63x90 at y=924, but the x steps between entries are not even,
		/// so an x value can't be worked out from a fixed stride.
		/// </summary>
		public static Rectangle[] sBigNumberRects =
		{
			new Rectangle(8,924,63,90),
			new Rectangle(76,924,63,90),
			new Rectangle(144,924,63,90),
			new Rectangle(218,924,63,90),
			new Rectangle(297,924,63,90),
			new Rectangle(374,924,63,90),
			new Rectangle(455,924,63,90),
			new Rectangle(532,924,63,90),
			new Rectangle(610,924,63,90),
			new Rectangle(691,924,63,90),
		};
		/// <summary>
		/// Works the same way for the smaller digits: digit d picks entry d, each entry is 58x75 at
		/// y=834, and the x offsets are also uneven.
		/// </summary>
		public static Rectangle[] sSmallNumberRects =
		{
			new Rectangle(10,834,58,75),
			new Rectangle(73,834,58,75),
			new Rectangle(132,834,58,75),
			new Rectangle(196,834,58,75),
			new Rectangle(263,834,58,75),
			new Rectangle(329,834,58,75),
			new Rectangle(397,834,58,75),
			new Rectangle(465,834,58,75),
			new Rectangle(532,834,58,75),
			new Rectangle(601,834,58,75),
		};
	}
}
