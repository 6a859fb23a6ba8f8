/*
 * Drives the core end to end through the same interface the program uses, then checks both the
 * in-memory collections and the files under the folders in _folders. This shows that each add,
 * rename, move or removal reaches the disk as well as memory. The tests sit in the "Core" xUnit
 * collection, so they never run in parallel with each other. Each one works on names of its own,
 * such as Ann, Drill, Spring, Farm, Runner and Reader, so their files do not meet.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using FirstKeysCore;
using FirstKeysCore.Activities;
using FirstKeysCore.Exercises;
using FirstKeysCore.FolderList;
using FirstKeysCore.FolderManager;
using FirstKeysCore.Reports;
using FirstKeysCore.TextListLanguageInfo;
using FirstKeysCore.TextLists;
using FirstKeysCore.Users;
using Xunit;

namespace FirstKeys.Tests
{
	/// <summary>
	/// One test a job of the core, through IFirstKeysCore as the program uses it.
	/// </summary>
	[Collection("Core")]
	public class CoreJobTests : CoreTests
	{
		public CoreJobTests(CoreFixture fixture) : base(fixture)
		{
		}

		[Fact]
		public void StartLoadsTheShippedData()
		{
			// Each shipped activity, text list, language and avatar set must be loaded by
			// start-up, before any test adds data.
			Assert.Equal(ShowKeys.Gaps, _core.Activities["First Letter Only"].KeyboardStyle);
			Assert.Same(_core.Activities["Type the Word"], Shipped.GetActivity());
			// The shipped text list holds exactly these three words, which is why the run test
			// below gets three texts and then no fourth.
			Assert.Equal(new[] { "cat", "dog", "fish" }, Shipped.GetTextList().Items.Select(t => t.Text));

			LanguageInfo english = _core.TextListLangInfoList["EN-GB"];
			KeyboardLayout keyboard = english.Keyboards.Single(k => k.Name == english.DefaultKeyboardLayout);
			// Every lower-case letter, every digit and the space must be a key on the language's
			// default layout.
			Assert.All("abcdefghijklmnopqrstuvwxyz0123456789 ", c => Assert.True(keyboard.IsContainsKey(c.ToString())));
			// The translation fills the given word into the spoken start message.
			Assert.Equal("Type the word cat.", english.Translations.GetTranslation(Translations.SpeakAtStartMessage, "cat"));
			Assert.Equal(2, _core.AvatarList.Count());
		}

		[Fact]
		public void UsersAreAddedRenamedAndRemoved()
		{
			string users = _folders[FirstKeysFolderIds.UsersFolder];
			IUser user = AddUser("Ann");
			// Each user is stored as a folder named after the user, holding info.xml.
			Assert.True(File.Exists(Path.Combine(users, "Ann", "info.xml")));

			_core.Users.Rename(user, "Anna");
			// A rename keeps the same user object and moves its folder to the new name.
			Assert.Same(user, _core.Users["Anna"]);
			Assert.True(File.Exists(Path.Combine(users, "Anna", "info.xml")));

			_core.Users.Remove(user);
			Assert.False(_core.Users.ContainsName("Anna"));
			// Removing a user deletes the whole folder, not only info.xml.
			Assert.False(Directory.Exists(Path.Combine(users, "Anna")));
		}

		[Fact]
		public void ActivitiesAreAddedRenamedCopiedAndRemovedWithTheirExercises()
		{
			string activities = _folders[FirstKeysFolderIds.ActivitiesFolder];
			IActivity activity = _core.Activities.CreateNew();
			activity.Name = "Drill";
			_core.Activities.Add(activity);
			Exercise exercise = AddExercise("Drills", "Daily", "Drill");

			_core.Activities.Rename(activity, "Hard Drill");
			// Renaming an activity rewrites the saved exercises that use it, as the file read back
			// from disk shows.
			Assert.Equal("Hard Drill", ReadExercise(_core.ExercisesRootFolder["Drills"].DirPath, "Daily").ActivityName);

			// The duplicate is renamed before Add, because the file it is saved to takes the
			// activity's name.
			IActivity copy = _core.Activities.Duplicate(activity);
			copy.Name = "Easy Drill";
			_core.Activities.Add(copy);
			Assert.True(File.Exists(Path.Combine(activities, "Easy Drill.xml")));

			_core.Activities.Remove(activity);
			Assert.False(File.Exists(Path.Combine(activities, "Hard Drill.xml")));
			// Removing the activity clears the name on the exercise that used it to an empty
			// string rather than leaving a dangling name.
			Assert.Equal("", exercise.ActivityName);
		}

		[Fact]
		public void ExercisesAndFoldersAreCreatedRenamedAndMoved()
		{
			FolderManager<Exercise> root = _core.ExercisesRootFolder;
			Exercise exercise = AddExercise("Spring", "Pets", "Type the Word");

			root["Spring"].Rename(exercise, "My Pets");
			// A renamed exercise is saved under its new name and keeps its contents.
			Assert.Equal("Type the Word", ReadExercise(root["Spring"].DirPath, "My Pets").ActivityName);

			root.CreateNew("Summer");
			bool sourceChanged = false;
			// The handler is attached to the source folder, so the assert after Move shows that
			// the folder an exercise leaves raises Changed.
			root["Spring"].Changed += (sender, e) => sourceChanged = true;
			root["Spring"].Move(exercise, root["Summer"]);
			Assert.False(root["Spring"].ContainsName("My Pets"));
			Assert.True(sourceChanged);

			root.Rename(root["Summer"], "Autumn");
			// Renaming a folder keeps the same exercise objects, and the file under the new path
			// still reads back with its text list.
			Assert.Same(exercise, root["Autumn"]["My Pets"]);
			Assert.Equal("Animals", ReadExercise(root["Autumn"].DirPath, "My Pets").TextListName);
		}

		[Fact]
		public void TextListIsSavedAndReadBackWithGapsAndPicture()
		{
			_core.TextListRootDir.CreateNew("Farm");
			AFolder<TextList> farm = _core.TextListRootDir["Farm"];
			TextList list = farm.CreateNew();
			list.Name = "Barn";
			list.LanguageInfo = "EN-GB";
			FKTextInfo hen = new FKTextInfo();
			hen.Text = "hen";
			// One gap flag per letter of "hen": h and n are gaps, e is shown.
			hen.IsGap = new[] { true, false, true };
			hen.Picture = new Bitmap(2, 2);
			list.Items.Add(hen);
			// Add is what writes Barn.textlist into the folder's directory.
			farm.Add(list);

			TextList back = new TextList();
			back.ReadXmlFile(Path.Combine(farm.DirPath, "Barn.textlist"));
			ITextInfo text = back.Items.Single();
			Assert.Equal("hen", text.Text);
			Assert.Equal(new[] { true, false, true }, text.IsGap);
			Assert.Equal(2, text.Picture.Width);

			// The second write and read show that a picture read from file survives being saved
			// again.
			back.WriteXmlFile(Path.Combine(farm.DirPath, "Barn.textlist"));
			TextList again = new TextList();
			again.ReadXmlFile(Path.Combine(farm.DirPath, "Barn.textlist"));
			Assert.Equal(2, again.Items.Single().Picture.Width);
		}

		[Fact]
		public void RunByPressKeyGivesStarsAndSavesTheReport()
		{
			IUser user = AddUser("Runner");
			// With these settings a hint shows after two wrong keys on a text, and three wrong
			// keys end that text.
			user.KeysBeforeHint = 2;
			user.LivesBeforeNextText = 3;
			ICurrentExercise run = _core.StartExercise(Shipped, user, true);
			HintChangedEventArgs hint = null;
			run.HintChanged += (sender, e) => hint = e;
			Assert.Equal("UK QWERTY", run.Keyboard.Name);

			Assert.True(run.MoveToNextText());
			// Text 1 is typed with no wrong key, giving gold.
			TypeRest(run);
			Assert.Equal(Star.Gold, run.CurrentStar);

			Assert.True(run.MoveToNextText());
			// One wrong key before the rest of text 2 lowers the star to silver.
			run.PressKey("1", "Keyboard");
			TypeRest(run);
			Assert.Equal(Star.Silver, run.CurrentStar);

			Assert.True(run.MoveToNextText());
			run.PressKey("1", "Keyboard");
			run.PressKey("1", "Keyboard");
			// The second wrong key on text 3 reaches KeysBeforeHint, so the hint appears with the
			// text's first letter.
			Assert.True(hint.IsHintVisible);
			Assert.Equal(run.ExerciseText.Text.Substring(0, 1), hint.CorrectString);
			run.PressKey("1", "Keyboard");
			// The third wrong key uses up the three lives and gives black, without the text being
			// typed.
			Assert.Equal(Star.Black, run.CurrentStar);

			// After three texts there is no next one, and ending the run saves one report.
			Assert.False(run.MoveToNextText());
			IReport report = user.GetReports().Single();
			Assert.Equal("Animals", report.ExerciseName);
			Assert.Equal(new[] { Star.Gold, Star.Silver, Star.Black }, report.StarScore.ToArray());
			// The report keeps one star per text in order, and for gold, silver and black the
			// score is 2.
			Assert.Equal(2, report.Score);
		}

		[Fact]
		public void ReportIsDeleted()
		{
			IUser user = AddUser("Reader");
			PlayRun(user);
			IReport report = user.GetReports().Single();

			user.DeleteReport(report);
			Assert.Empty(user.GetReports());
			// Deleting a report removes it from the user's list and deletes its file.
			Assert.False(File.Exists(report.FileName));
		}
	}
}
