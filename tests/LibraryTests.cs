// The small library parts, driven as their callers use them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using StandIn;
using TalsaRa;
using TalsaRa.InvokeExtension;
using TalsaRa.MemorySweeper;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The constructor gives each test a fresh runtime and its own temporary DataPath; xUnit
    /// disposes the instance after each test, which resets again and removes the folder.
    /// </summary>
    public class LibraryTests : IDisposable
    {
        readonly string data = Path.Combine(Path.GetTempPath(), "game-lib-" + Guid.NewGuid().ToString("N"));

        public LibraryTests() { Runtime.Reset(); Runtime.DataPath = data; }

        public void Dispose()
        {
            Runtime.Reset();
            if (Directory.Exists(data)) Directory.Delete(data, true);
        }

        [Fact]
        public void FileUtilWritesReadsAndDeletesUnderTheSaveFolder()
        {
            // GetDocumentsPath lies under the DataPath set in the constructor; the nested folder a
            // does not exist yet, so WriteText must create it.
            string path = Path.Combine(FileUtil.GetDocumentsPath(), "a", "b.txt");
            FileUtil.WriteText(path, "town", Encoding.ASCII);
            Assert.Equal("town", FileUtil.ReadText(path, Encoding.ASCII));
            Assert.Equal(4, FileUtil.FileSize(path));
            Assert.True(FileUtil.FileDelete(path));
            // A second delete reports false, and a missing file reads as size 0 and null text
            // instead of throwing.
            Assert.False(FileUtil.FileDelete(path));
            Assert.Equal(0, FileUtil.FileSize(path));
            Assert.Null(FileUtil.ReadText(path, Encoding.UTF8));
            // Writing an empty byte array is expected to leave no file behind.
            FileUtil.WriteBytes(path, new byte[0]);
            Assert.False(FileUtil.FileExists(path));
        }

        [Fact]
        public void MonoBehaviourExtendMovesFindsAndDestroys()
        {
            var parent = new GameObject("parent");
            var ext = MonoBehaviourExtend.Get(parent);
            Assert.Same(ext, MonoBehaviourExtend.Get(parent));
            parent.transform.localPosition = new Vector3(10, 0, 0);
            var child = new GameObject("child");
            child.transform.localPosition = new Vector3(1, 2, 3);
            // The child keeps its own local position (1, 2, 3) under the parent at x = 10.
            ext.AddChildWithLocalTransform(child);
            Assert.Equal(new Vector3(1, 2, 3), child.transform.localPosition);
            // Setting x moves the parent's local position, leaving y and z as they were.
            ext.x = 5;
            Assert.Equal(new Vector3(5, 0, 0), parent.transform.localPosition);
            var lockController = parent.AddComponent<LockController>();
            Assert.Same(lockController, MonoBehaviourExtend.Get(child).FindInParents<LockController>());
            ext.SetLayer(8);
            Assert.Equal(8, child.layer);
            // Destroying by component removes the whole GameObject with its child, but only on the
            // next Step; until then the parent still compares as non-null.
            MonoBehaviourExtend.DestroyGameObjectByComponent(lockController);
            Assert.True(parent != null);
            Runtime.Step();
            Assert.True(parent == null && child == null);
        }

        [Fact]
        public void SafeGetComponentToleratesNullAndLooksInChildren()
        {
            GameObject none = null;
            // The Safe extensions accept a null GameObject and return null or an empty result.
            Assert.Null(none.GetComponentSafe<Text>());
            Assert.Empty(none.GetComponentsInChildrenSafe<Text>());
            var root = new GameObject("root");
            var child = new GameObject("child");
            child.transform.SetParent(root.transform);
            var text = child.AddComponent<Text>();
            Assert.Same(text, root.GetComponentInChildrenSafe<Text>());
            // The parent search starts at the component's own GameObject, so it finds itself.
            Assert.Same(text, text.GetComponentInParentSafe<Text>());
        }

        class Holder { public List<string> list = new List<string> { "a" }; public int count = 3; public string name = "n"; }

        [Fact]
        public void MemorySweeperClearsCollectionsAndDisposesFields()
        {
            var list = new List<string> { "a", "b" };
            list.ClearOrFillNull();
            Assert.Empty(list);
            var array = new[] { "a", "b" };
            array.ClearOrFillNull();
            Assert.Equal(new string[] { null, null }, array);
            var holder = new Holder();
            // The reference-type list is set to null while the int field keeps 3.
            holder.DisposeNonPrimitiveTypeFieldAndProperty();
            Assert.Null(holder.list);
            Assert.Equal(3, holder.count);
            var texts = new List<Text> { new GameObject("t").AddComponent<Text>() };
            var go = texts[0].gameObject;
            // The list is emptied at once; the GameObject goes only at the next Step.
            texts.DestroyComponents(true);
            Assert.Empty(texts);
            Runtime.Step();
            Assert.True(go == null);
        }

        [Fact]
        public void InvokeSafeSkipsMissingDelegates()
        {
            Action none = null;
            none.InvokeSafe();
            Func<int, int> twice = x => x * 2;
            Assert.Equal(8, twice.InvokeSafe(4));
            Func<int> missing = null;
            Assert.Equal(0, missing.InvokeSafe());
        }

        [Fact]
        public void LazyCreatesOnceAndRecreatesOnRequest()
        {
            int made = 0;
            bool stale = false;
            // The second delegate receives the current value and decides whether it is stale. made
            // counts creations, so Value is 1, stays 1, and becomes 2 once stale is true.
            var lazy = new TalsaRa.Lazy<int>(() => ++made, v => stale);
            Assert.False(lazy.IsValueCreated);
            Assert.Equal(1, lazy.Value);
            Assert.Equal(1, lazy.Value);
            stale = true;
            Assert.Equal(2, lazy.Value);
            lazy.DestroyAll();
            Assert.Equal(0, lazy.Value);
        }

        /// <summary>A caller's queue: work is held until the test finishes it.</summary>
        class Loader : OperationQueue<string, int>
        {
            public readonly List<string> Started = new List<string>();
            public Loader() : base(1, 4) { }
            /// <summary>
            /// Process only records the key; the work completes when the test calls Finish, which
            /// reports the key's length as the result.
            /// </summary>
            protected override void Process(string k) { Started.Add(k); }
            public void Finish(string k) { FinishProcess(k, k.Length); }
        }

        [Fact]
        public void OperationQueueRunsInOrderMergesRepeatsAndStops()
        {
            // One starts at once, three waits, and the repeated one joins the running one.
            // Finishing one while paused calls both callbacks with 3 and stops once without
            // starting three. Unpausing starts three, and finishing it stops the queue again.
            var q = new Loader();
            var results = new List<string>();
            int stops = 0;
            q.OnDidStop += () => stops++;
            q.Enqueue("one", (k, v) => results.Add(k + v));
            q.Enqueue("three", (k, v) => results.Add(k + v));
            q.Enqueue("one", (k, v) => results.Add("again" + v));
            Assert.Equal(new[] { "one" }, q.Started);
            q.IsPaused = true;
            q.Finish("one");
            Assert.Equal(new[] { "one3", "again3" }, results);
            Assert.Equal(1, stops);
            Assert.Equal(new[] { "one" }, q.Started);
            q.IsPaused = false;
            Assert.Equal(new[] { "one", "three" }, q.Started);
            q.Finish("three");
            Assert.Equal(2, stops);
            Assert.False(q.IsRunning);
        }

        [Fact]
        public void ProjectSceneValuesAreSharedPerName()
        {
            Assert.Equal("Main", ProjectScene.Main.ToString());
            // Parse returns the same shared instance as the static field, and Shop is not a
            // defined scene name.
            Assert.Same(ProjectScene.Main, ProjectScene.Parse("Main"));
            Assert.True(ProjectScene.IsDefined("TownList"));
            Assert.False(ProjectScene.IsDefined("Shop"));
            Assert.Contains("Setting", ProjectScene.GetNames());
            Assert.Contains(ProjectScene.Tutorial, ProjectScene.GetValues());
        }

        [Fact]
        public void DataTablePairsValuesWithColumns()
        {
            var table = new DataTable();
            table.Columns.Add("id");
            table.Columns.Add("name");
            table.AddRow(new object[] { 3, "a" });
            Assert.Equal(3, table[0]["id"]);
            // An unknown column reads as null, and assigning to one adds it to that row.
            Assert.Null(table[0]["missing"]);
            table[0]["extra"] = 1;
            Assert.Equal(1, table[0]["extra"]);
            // A row with fewer values than columns throws and is not added, so Rows keeps one
            // entry.
            Assert.Throws<IndexOutOfRangeException>(() => table.AddRow(new object[] { 1 }));
            Assert.Single(table.Rows);
        }

        [Fact]
        public void CoinUtilNamesThousands()
        {
            // Results keep two decimals, with 1000 becoming 1.00k and 1234567 becoming 1.23m.
            Assert.Equal("999.00", CoinUtil.CalucUnit(999));
            Assert.Equal("1.23m", CoinUtil.CalucUnit(1234567));
            Assert.Equal("1.00k", CoinUtil.CalucUnit(1000));
        }

        [Fact]
        public void UserDataRepositoryKeepsSettingsAcrossARestart()
        {
            var repo = UserDataRepository.GetInstance();
            // Defaults are music and sound on and the tutorial not cleared. After Runtime.Reset
            // the changed settings read back while the untouched sound setting stays on.
            Assert.True(repo.IsEnabledBgm());
            Assert.True(repo.IsEnabledSe());
            Assert.False(repo.IsTutorialCleared());
            repo.SetEnabledBgm(false);
            repo.SetTutorialCleared(true);
            Runtime.Reset();
            Assert.False(repo.IsEnabledBgm());
            Assert.True(repo.IsEnabledSe());
            Assert.True(repo.IsTutorialCleared());
        }
    }
}
