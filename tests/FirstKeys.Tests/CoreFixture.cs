using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using FirstKeysCore;
using FirstKeysCore.Exercises;
using FirstKeysCore.FolderList;
using FirstKeysCore.FolderManager;
using FirstKeysCore.TextLists;
using FirstKeysCore.Users;
using Xunit;

namespace FirstKeys.Tests
{
	/// <summary>
	/// Starts the process-wide core once, as the GUI does, over a temporary copy of the shipped data
	/// with one broken activity added, through a folder list of the GUI's folder names.
	/// </summary>
	public class CoreFixture : IFolderList, IDisposable
	{
		private static readonly Dictionary<FirstKeysFolderIds, string> _names = new Dictionary<FirstKeysFolderIds, string>
		{
			{ FirstKeysFolderIds.ActivitiesFolder, "Activities" },
			{ FirstKeysFolderIds.ExercisesRootFolder, "Exercises" },
			{ FirstKeysFolderIds.UsersFolder, "UserReports" },
			{ FirstKeysFolderIds.TextListsRootFolder, "TextLists" },
			{ FirstKeysFolderIds.ErrorFolder, "ErrorLogs" },
			{ FirstKeysFolderIds.ExerciseLocaleFolder, "ExerciseLocale" },
			{ FirstKeysFolderIds.AvatarsFolder, "Avatars" },
			{ FirstKeysFolderIds.UserAvatarsFolder, "UserAvatars" },
		};

		private readonly string _root = Path.Combine(Path.GetTempPath(), "FirstKeysTests " + Guid.NewGuid());

		public IFirstKeysCore Core { get; private set; }

		public CoreFixture()
		{
			string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
			foreach (string dir in Directory.GetDirectories(data, "*", SearchOption.AllDirectories))
				Directory.CreateDirectory(_root + dir.Substring(data.Length));
			foreach (string file in Directory.GetFiles(data, "*", SearchOption.AllDirectories))
				File.Copy(file, _root + file.Substring(data.Length));
			Directory.CreateDirectory(this[FirstKeysFolderIds.UsersFolder]);
			Directory.CreateDirectory(this[FirstKeysFolderIds.ErrorFolder]);
			File.WriteAllText(Path.Combine(this[FirstKeysFolderIds.ActivitiesFolder], "Broken.xml"),
				"<Activity><IsRandomOrder>Maybe</IsRandomOrder></Activity>");

			FKCManager.FolderList = this;
			Core = FKCManager.GetInstance();
		}

		public string this[FirstKeysFolderIds folderId]
		{
			get { return Path.Combine(_root, _names.ContainsKey(folderId) ? _names[folderId] : folderId.ToString()); }
		}

		public void Dispose()
		{
			Directory.Delete(_root, true);
		}
	}

	[CollectionDefinition("Core")]
	public class CoreCollection : ICollectionFixture<CoreFixture>
	{
	}

	/// <summary>
	/// What the tests share: the core, its folders and the steps the program takes for them.
	/// </summary>
	public abstract class CoreTests
	{
		protected readonly IFirstKeysCore _core;
		protected readonly CoreFixture _folders;

		protected CoreTests(CoreFixture fixture)
		{
			_folders = fixture;
			_core = fixture.Core;
		}

		/// <summary>
		/// The shipped exercise: the Typing activity over the text list cat, dog, fish.
		/// </summary>
		protected Exercise Shipped
		{
			get { return _core.ExercisesRootFolder["First Words"]["Animals"]; }
		}

		protected IUser AddUser(string name)
		{
			IUser user = _core.Users.CreateNew();
			user.Name = name;
			_core.Users.Add(user);
			return user;
		}

		protected Exercise AddExercise(string folder, string name, string activityName)
		{
			if (!_core.ExercisesRootFolder.ContainsName(folder))
				_core.ExercisesRootFolder.CreateNew(folder);
			Exercise exercise = _core.ExercisesRootFolder[folder].CreateNew();
			exercise.Name = name;
			exercise.ActivityName = activityName;
			exercise.SetTextListName("Animals", "First Words");
			_core.ExercisesRootFolder[folder].Add(exercise);
			return exercise;
		}

		/// <summary>
		/// A new folder holding one list, written to disk and loaded from it, whose one word has a
		/// square picture of the given size.
		/// </summary>
		protected AFolder<TextList> AddPictureList(string folderName, string name, int size)
		{
			_core.TextListRootDir.CreateNew(folderName);
			AFolder<TextList> folder = _core.TextListRootDir[folderName];
			TextList list = new TextList();
			FKTextInfo word = new FKTextInfo();
			word.Text = "cat";
			word.Picture = new Bitmap(size, size);
			list.Items.Add(word);
			list.WriteXmlFile(Path.Combine(folder.DirPath, name + ".textlist"));
			folder.LoadFiles();
			return folder;
		}

		protected static Exercise ReadExercise(string folder, string name)
		{
			Exercise exercise = new Exercise();
			exercise.ReadXmlFile(Path.Combine(folder, name + ".xml"));
			return exercise;
		}

		/// <summary>
		/// Presses the right key for every gap left in the current text.
		/// </summary>
		protected static void TypeRest(ICurrentExercise run)
		{
			int gap;
			while ((gap = Array.IndexOf(run.ExerciseText.IsGap, true)) >= 0)
				run.PressKey(run.ExerciseText.Text[gap].ToString(), "Keyboard");
		}

		protected void PlayRun(IUser user)
		{
			ICurrentExercise run = _core.StartExercise(Shipped, user, true);
			while (run.MoveToNextText())
				TypeRest(run);
		}
	}
}
