/*
 * Every test here shares the single core that CoreFixture starts over one temporary data copy,
 * through the "Core" collection, so each works under folder, item and user names no other test in
 * this class uses. Each test drives the core through its public folders and checks the result in
 * memory or by reading the written files back.
 */
using System.IO;
using System.Linq;
using FirstKeysCore.Activities;
using FirstKeysCore.Exercises;
using FirstKeysCore.FolderList;
using FirstKeysCore.FolderManager;
using FirstKeysCore.TextListLanguageInfo;
using FirstKeysCore.TextLists;
using FirstKeysCore.Users;
using Xunit;

namespace FirstKeys.Tests
{
	/// <summary>
	/// The faults that stopped the core's jobs, one test each.
	/// </summary>
	[Collection("Core")]
	public class CoreFaultTests : CoreTests
	{
		public CoreFaultTests(CoreFixture fixture) : base(fixture)
		{
		}

		[Fact]
		public void BadFileAtStartIsLoggedToTheErrorFolder()
		{
			// The fixture writes Broken.xml, with an IsRandomOrder value of Maybe, into the
			// activities folder before the core starts, so it must be left out and named in a .log
			// file.
			Assert.False(_core.Activities.ContainsName("Broken"));
			Assert.Contains(Directory.GetFiles(_folders[FirstKeysFolderIds.ErrorFolder], "*.log"),
				log => File.ReadAllText(log).Contains("Broken.xml"));
		}

		[Fact]
		public void ExerciseWithUnknownActivityDoesNotStart()
		{
			Exercise exercise = new Exercise();
			exercise.ActivityName = "No Such Activity";
			exercise.SetTextListName("Animals", "First Words");

			// An activity name that matches nothing must give null from StartExercise, not an
			// exception.
			Assert.Null(_core.StartExercise(exercise, _core.Users.CreateNew(), false));
		}

		[Fact]
		public void ReportAfterADeletedOneTakesAFreeNumber()
		{
			IUser user = AddUser("Counter");
			PlayRun(user);
			PlayRun(user);
			// Two runs give two reports; the one ending " 001.xml" is deleted, so the third run
			// must not clash with the one left, which leaves a count of 2.
			user.DeleteReport(user.GetReports().Single(r => r.FileName.EndsWith(" 001.xml")));

			PlayRun(user);
			Assert.Equal(2, user.GetReports().Count());
		}

		[Fact]
		public void MovedTextListKeepsItsPictures()
		{
			AFolder<TextList> zoo = AddPictureList("Zoo", "Lions", 3);
			_core.TextListRootDir.CreateNew("Park");

			// The list's one picture is 3 by 3, so reading the moved file back from Park's folder
			// and finding width 3 shows the picture travelled with it.
			zoo.Move(zoo["Lions"], _core.TextListRootDir["Park"]);
			TextList back = new TextList();
			back.ReadXmlFile(Path.Combine(_core.TextListRootDir["Park"].DirPath, "Lions.textlist"));
			Assert.Equal(3, back.Items.Single().Picture.Width);
		}

		[Fact]
		public void MoveOntoASameNamedItemLeavesTheItemWhereItWas()
		{
			Exercise exercise = AddExercise("North", "Twins", "Type the Word");
			AddExercise("South", "Twins", "Type the Word");
			AFolder<Exercise> north = _core.ExercisesRootFolder["North"];

			// South already holds an exercise named Twins, so the move must throw and leave
			// North's Twins in place, both in memory and on disk.
			Assert.ThrowsAny<System.Exception>(() => north.Move(exercise, _core.ExercisesRootFolder["South"]));
			Assert.Same(exercise, north["Twins"]);
			Assert.Equal("Type the Word", ReadExercise(north.DirPath, "Twins").ActivityName);
		}

		[Fact]
		public void RenamedTextListStillFindsItsPictures()
		{
			AFolder<TextList> pets = AddPictureList("Pet", "Pet", 4);

			_core.TextListRootDir.Rename(pets, "Den");
			Assert.Equal(4, pets["Pet"].Items.Single().Picture.Width);
			pets.Rename(pets["Pet"], "Dog");
			Assert.Equal(4, pets["Dog"].Items.Single().Picture.Width);
		}

		[Fact]
		public void LanguageWithAnUnreadableInfoFileIsSkipped()
		{
			string locales = _folders[FirstKeysFolderIds.ExerciseLocaleFolder];
			Directory.CreateDirectory(Path.Combine(locales, "XX"));
			// The root element Other is not what the loader expects, so XX must be skipped and
			// only EN-GB listed.
			File.WriteAllText(Path.Combine(locales, "XX", "info.xml"), "<Other/>");

			Assert.Equal(new[] { "EN-GB" }, new LanguageInfoList().LoadAll(locales).Select(l => l.Name));
		}

		[Fact]
		public void RenamedActivityLeavesSameNamedExerciseElsewhereAlone()
		{
			IActivity activity = _core.Activities.CreateNew();
			activity.Name = "Hop";
			_core.Activities.Add(activity);
			AddExercise("Class A", "Words", "Hop");
			Exercise other = AddExercise("Class B", "Words", "Type the Word");

			_core.Activities.Rename(activity, "Jump");
			Assert.Equal("Jump", ReadExercise(_core.ExercisesRootFolder["Class A"].DirPath, "Words").ActivityName);
			Assert.Equal("Type the Word", ReadExercise(_core.ExercisesRootFolder["Class B"].DirPath, "Words").ActivityName);
			Assert.Same(other, _core.ExercisesRootFolder["Class B"].Single());
		}

		[Fact]
		public void CancelledUserCopyLeavesKeyboardLayoutsAlone()
		{
			IUser user = _core.Users.CreateNew();
			user.KeyboardLayouts["EN-GB"] = "UK QWERTY";

			// The copy is changed without being added, and the original's layout must stay as it
			// was.
			_core.Users.Duplicate(user).KeyboardLayouts["EN-GB"] = "Other";
			Assert.Equal("UK QWERTY", user.KeyboardLayouts["EN-GB"]);
		}
	}
}
