// Save data and master data: the bundled database on a first start, its update to a new bundled
// version, the four tables over SQLite, and the master lists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test runs the save layer through the DBController singleton on a fresh temporary save
    /// folder from the Harness. Calling Start again reopens that folder as a new process would, so
    /// anything expected to persist must come from the database file.
    /// </summary>
    public class DataTests
    {
        /// <summary>
        /// On a first start the save folder gets a copy of the bundled database.db and one seeded
        /// row per player table. A second start must keep the changed coin and the original
        /// lastUpdate instead of seeding again.
        /// </summary>
        [Fact]
        public void FirstStartCopiesTheBundledDatabaseAndSeedsRowsThatTheNextStartKeeps()
        {
            using (var h = new Harness())
            {
                Assert.False(Directory.Exists(h.Data));
                h.Start();
                Assert.True(File.Exists(Path.Combine(h.Data, "database.db")));
                // A restart hands out a fresh instance, which is why it is fetched again after the
                // second Start.
                DBController db = DBController.GetInstance();
                Assert.True(db.IsCompleteDatabaseInit());
                Assert.Equal(1, UserSaveData.DatabaseVersion);

                PointData point = db.pointTable.SelectFromPrimaryKey(1);
                Assert.Equal(200000, point.coin);
                Assert.Equal(50, point.diamond);
                Assert.Equal(0, point.timeCoin);
                // The starting tap reward is the mayor skill's first-level coin from master data,
                // so this expectation follows the master list rather than a fixed number.
                Assert.Equal(MasterDataRepository.GetInstance().GetSkill("mayor").levels[0].coin, point.tapCoin);
                // The skill column holds JSON that JsonUtility turns into UserSkill. A first save
                // is expected to list every master skill in master order, each at level 1.
                Skills[] skills = JsonUtility.FromJson<UserSkill>(point.skill).skill;
                Assert.Equal(MasterDataRepository.GetInstance().GetSkillList().Select(s => s.id), skills.Select(s => s.code));
                Assert.All(skills, s => Assert.Equal(1, s.level));
                // Now is read after Start has set lastUpdate, so lastUpdate must fall within the
                // minute up to now.
                long now = TimeUtil.GetUnixTime(DateTime.Now);
                TimeData time = db.timeTable.SelectFromPrimaryKey(1);
                Assert.InRange(time.lastUpdate, now - 60, now);
                // Zero logins and an empty town are the state before any login or completed town;
                // completing the first town later writes its code here.
                Assert.Equal(0, time.lastLogin);
                UserData user = db.userTable.SelectFromPrimaryKey(1);
                Assert.Equal(0, user.login);
                Assert.Equal("", user.town);

                // IncreaseCoin writes straight through to the point table, so the restart reads
                // 200000 + 5 = 200005 from disk.
                PointController.GetInstance().IncreaseCoin(5);
                h.Start();
                db = DBController.GetInstance();
                Assert.Equal(200005, db.pointTable.SelectFromPrimaryKey(1).coin);
                // An unchanged lastUpdate and a single point row show that the second start reused
                // the save rather than seeding it again.
                Assert.Equal(time.lastUpdate, db.timeTable.SelectFromPrimaryKey(1).lastUpdate);
                Assert.Single(db.pointTable.SelectAll());
                Assert.Empty(Runtime.Errors);
            }
        }

        /// <summary>
        /// Serialises all four tables, in a fixed order, into one JSON string with Newtonsoft.Json,
        /// so a whole save can be compared by a single equality check.
        /// </summary>
        static string Dump(DBController db)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(new object[] { db.areaTable.SelectAll(), db.pointTable.SelectAll(), db.timeTable.SelectAll(), db.userTable.SelectAll() });
        }

        /// <summary>
        /// Plays a save, raises the bundled version from 1 to 2 and restarts. The update must keep
        /// the old file as backup.db, record version 2, and end with tables equal to the played
        /// save.
        /// </summary>
        [Fact]
        public void NewBundledVersionBacksUpTheSaveReopensTheBundledFileMergesAndRecordsIt()
        {
            string content = Path.Combine(Path.GetTempPath(), "game-content-" + Guid.NewGuid().ToString("N"));
            string bundled = Path.Combine(content, "StreamingAssets");
            Directory.CreateDirectory(bundled);
            // StreamingAssets is copied file by file because database_ver.txt is overwritten
            // below, and the build output must stay untouched for other tests.
            foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "StreamingAssets")))
                File.Copy(file, Path.Combine(bundled, Path.GetFileName(file)));
            // Resources is only read, so a symbolic link to the build output's folder is enough.
            Directory.CreateSymbolicLink(Path.Combine(content, "Resources"), Path.Combine(AppContext.BaseDirectory, "Resources"));
            // ContentPath is static, so it is put back in the finally block; Harness turns off
            // parallel test runs, so no other test sees the changed path meanwhile.
            string savedContent = Runtime.ContentPath;
            Runtime.ContentPath = content;
            try
            {
                using (var h = new Harness().Start())
                {
                    // A played save: two towns, more coin, a raised skill, running times, logins.
                    DBController db = DBController.GetInstance();
                    db.areaTable.Insert(new AreaData { id = 1, code = "01", name = "a", timestamp = 1700000000, keys = "{\"keys\":[]}", current = true });
                    db.areaTable.Insert(new AreaData { id = 2, code = "02", name = "b", keys = "{\"keys\":[]}" });
                    PointController.GetInstance().IncreaseCoin(5);
                    PointController.GetInstance().IncreaseDiamond(7);
                    PointController.GetInstance().IncreaseSkillLevel("mayor");
                    // Every time column gets a distinct value, 11 to 18, so a column lost or
                    // swapped during the merge changes the dump.
                    db.timeTable.Update(new TimeData { id = 1, youtuber = 11, millionaire = 12, entertainer = 13, reset = 14, lastUpdate = 15, lastLogin = 16, shopCoin = 17, shopDiamond = 18 });
                    db.userTable.Update(new UserData { id = 1, login = 4, town = "01" });
                    string saved = Dump(db);

                    // The project's own bundled database (empty tables), only its version raised.
                    File.WriteAllText(Path.Combine(bundled, "database_ver.txt"), "2\n");
                    // This start finds bundled version 2 above the recorded 1 and runs the update.
                    h.Start();
                    Assert.Equal(2, UserSaveData.DatabaseVersion);
                    // As with empty.db below, a bare file name is looked up in the save folder;
                    // the backup must still hold both played areas.
                    var old = new SqliteDatabase("backup.db", false);
                    Assert.Equal(2, new AreaTable(ref old).SelectAll().Count);
                    db = DBController.GetInstance();
                    // The bundled tables are empty, so the merged database must match the played
                    // save row for row.
                    Assert.Equal(saved, Dump(db));
                    Assert.Equal(200005, db.pointTable.SelectFromPrimaryKey(1).coin);
                    Assert.Empty(Runtime.Errors);
                }
            }
            finally
            {
                Runtime.ContentPath = savedContent;
                Directory.Delete(content, true);
            }
        }

        /// <summary>
        /// Drives every read and write method of the four tables and expects each value back
        /// unchanged. This includes apostrophes, 64-bit times, large doubles and decimals under a
        /// comma locale.
        /// </summary>
        [Fact]
        public void TablesWriteAndReadBackThroughSqlite()
        {
            using (var h = new Harness().Start())
            {
                DBController db = DBController.GetInstance();
                AreaTable area = db.areaTable;
                area.Insert(new AreaData { id = 1, code = "01", name = "Tom's town", timestamp = 1700000000, keys = "{\"keys\":[]}", current = true });
                area.Insert(new AreaData { id = 2, code = "01", name = "b", keys = "k2" });
                area.Insert(new AreaData { id = 3, code = "02", name = "c", keys = "k3" });
                // A second insert with id 1 must leave the first row as it was, and a row with id
                // 0 must not appear in the listing below.
                area.Insert(new AreaData { id = 1, code = "02", name = "again" });
                area.Insert(new AreaData { id = 0, code = "02", name = "zero" });
                AreaData first = area.SelectFromPrimaryKey(1);
                Assert.Equal(("01", "Tom's town", 1700000000, "{\"keys\":[]}", true), (first.code, first.name, first.timestamp, first.keys, first.current));
                Assert.Equal(new[] { 1, 2, 3 }, area.SelectAll().Select(a => a.id));
                // selectFromAreaCode returns every area with that code, in id order.
                Assert.Equal(new[] { 1, 2 }, area.selectFromAreaCode("01").Select(a => a.id));
                Assert.Equal(1, area.SelectFromCurrentArea().id);

                // Each single-column update must touch only its column: area 2 keeps its code 01
                // while its flag, name and keys change.
                area.UpdateCurrent(new AreaData { id = 1, current = false });
                area.UpdateCurrent(new AreaData { id = 2, current = true });
                area.UpdateName(new AreaData { id = 2, name = "Ann's" });
                area.UpdateKey(new AreaData { id = 2, keys = "{\"keys\":[{\"grid\":\"1_1\"}]}" });
                AreaData current = area.SelectFromCurrentArea();
                Assert.Equal((2, "01", "Ann's", "{\"keys\":[{\"grid\":\"1_1\"}]}"), (current.id, current.code, current.name, current.keys));
                area.Update(new AreaData { id = 3, code = "03", name = "d'", timestamp = 5, keys = "k", current = false });
                // Updating an id that does not exist must not create it; the lookup of id 9 below
                // returns null.
                area.Update(new AreaData { id = 9, code = "09" });
                AreaData third = area.SelectFromPrimaryKey(3);
                Assert.Equal(("03", "d'", 5, "k"), (third.code, third.name, third.timestamp, third.keys));
                area.DeleteFromPrimaryKey(3);
                Assert.Equal(new[] { 1, 2 }, area.SelectAll().Select(a => a.id));
                Assert.Null(area.SelectFromPrimaryKey(9));

                PointTable points = db.pointTable;
                // Update writes every column; each following call changes one column, and 1e15
                // checks that large coin values survive as doubles.
                points.Update(new PointData { id = 1, coin = 10.5, tapCoin = 2, timeCoin = 3.25, diamond = 4, skill = "{\"skill\":[]}" });
                points.UpdateCoin(new PointData { id = 1, coin = 1e15 });
                points.UpdateTapCoin(new PointData { id = 1, tapCoin = 7 });
                points.UpdateTimeCoin(new PointData { id = 1, timeCoin = 0.5 });
                points.UpdateDiamond(new PointData { id = 1, diamond = 9 });
                PointData point = points.SelectFromPrimaryKey(1);
                Assert.Equal((1e15, 7.0, 0.5, 9L, "{\"skill\":[]}"), (point.coin, point.tapCoin, point.timeCoin, point.diamond, point.skill));
                points.UpdateSkill(new PointData { id = 1, skill = "it's" });
                Assert.Equal("it's", points.SelectFromPrimaryKey(1).skill);
                // A device whose locale writes decimals with a comma.
                var culture = System.Globalization.CultureInfo.CurrentCulture;
                // de-DE writes 1.5 as 1,5, yet the values must still read back exactly; the
                // finally block restores the culture for later tests.
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                try
                {
                    points.Insert(new PointData { id = 2, coin = 1.5, tapCoin = 2.5, timeCoin = 0.25, diamond = 1, skill = "" });
                    points.UpdateTimeCoin(new PointData { id = 2, timeCoin = 1.75 });
                    PointData second = points.SelectFromPrimaryKey(2);
                    Assert.Equal((1.5, 2.5, 1.75), (second.coin, second.tapCoin, second.timeCoin));
                }
                finally { System.Globalization.CultureInfo.CurrentCulture = culture; }

                TimeTable times = db.timeTable;
                times.Update(new TimeData { id = 1, youtuber = 1, millionaire = 2, entertainer = 3, reset = 4, lastUpdate = 5, lastLogin = 6, shopCoin = 7, shopDiamond = 8 });
                TimeData t = times.SelectFromPrimaryKey(1);
                Assert.Equal(new long[] { 1, 2, 3, 4, 5, 6, 7, 8 }, new[] { t.youtuber, t.millionaire, t.entertainer, t.reset, t.lastUpdate, t.lastLogin, t.shopCoin, t.shopDiamond });
                times.UpdateYoutuber(new TimeData { id = 1, youtuber = 11 });
                times.UpdateMillionaire(new TimeData { id = 1, millionaire = 12 });
                times.UpdateEntertainer(new TimeData { id = 1, entertainer = 13 });
                times.UpdateReset(new TimeData { id = 1, reset = 14 });
                times.UpdateLastUpdate(new TimeData { id = 1, lastUpdate = 15 });
                times.UpdateLastLogin(new TimeData { id = 1, lastLogin = 16 });
                times.UpdateShopCoin(new TimeData { id = 1, shopCoin = 17 });
                times.UpdateShopDiamond(new TimeData { id = 1, shopDiamond = 18 });
                // 1L << 32 is 4294967296, beyond the int range, so reset must be stored and read
                // as 64 bits; it is set back to 14 before the final check.
                times.UpdateReset(new TimeData { id = 1, reset = 1L << 32 });
                Assert.Equal(1L << 32, times.SelectFromPrimaryKey(1).reset);
                times.UpdateReset(new TimeData { id = 1, reset = 14 });
                t = times.SelectFromPrimaryKey(1);
                Assert.Equal(new long[] { 11, 12, 13, 14, 15, 16, 17, 18 }, new[] { t.youtuber, t.millionaire, t.entertainer, t.reset, t.lastUpdate, t.lastLogin, t.shopCoin, t.shopDiamond });

                UserTable users = db.userTable;
                users.Update(new UserData { id = 1, login = 2, town = "01" });
                users.UpdateLogin(new UserData { id = 1, login = 3 });
                // A value with both a comma and an apostrophe must come back unchanged.
                users.UpdateTown(new UserData { id = 1, town = "01,o'02" });
                users.Insert(new UserData { id = 2, login = 1, town = "a'b" });
                Assert.Equal(new[] { (3, "01,o'02"), (1, "a'b") }, users.SelectAll().Select(u => (u.login, u.town)));
                Assert.Empty(Runtime.Errors);

                // A database without the tables: the SQLite error comes out as SqliteException.
                File.WriteAllBytes(Path.Combine(h.Data, "empty.db"), new byte[0]);
                var empty = new SqliteDatabase("empty.db", false);
                Assert.Throws<SqliteException>(() => new AreaTable(ref empty).SelectAll());
            }
        }

        /// <summary>
        /// Without a harness, checks that the master lists refer to each other consistently across
        /// towns, areas, buildings, skills and shop rows.
        /// </summary>
        [Fact]
        public void MasterDataRepositoryFindsEveryList()
        {
            var repo = MasterDataRepository.GetInstance();
            Town start = repo.GetTown("01");
            Assert.Equal("はじまりの町", start.name);
            Assert.Empty(start.locks);
            // An unknown town id yields null, while an unknown building code throws
            // KeyNotFoundException further down.
            Assert.Null(repo.GetTown("99"));
            Town[] towns = repo.GetTownList();
            Assert.Equal(new[] { "login", "mayor", "town" }, towns.SelectMany(t => t.locks).Select(l => l.type).Distinct().OrderBy(s => s));
            foreach (Town town in towns)
            {
                Keys[] keys = repo.GetArea(town.id).keys;
                // A town's structure count equals its number of tiles whose code ends in _base,
                // the tiles buildings are placed on.
                Assert.Equal(town.structure, keys.Count(k => k.code.EndsWith("_base")));
                // Grids start at 1 and every IsoWorld child's name holds an underscore.
                foreach (string grid in keys.Select(k => k.grid).Concat(town.pigg.Select(p => p.grid)))
                    Assert.All(grid.Split('_'), n => Assert.True(int.Parse(n) >= 1, grid));
                Assert.All(keys.Select(k => k.code).Concat(town.pigg.Select(p => p.code)), code => Assert.Contains("_", code));
                // Looking a building up by its name must give back the same id.
                Assert.All(town.buildings, code => Assert.Equal(code, repo.GetBuildingByName(repo.GetBuilding(code).name).id));
                Assert.All(town.decorations, code => Assert.Contains("_", repo.GetDecorate(code).id));
                Assert.All(town.special, code => Assert.Contains("_", repo.GetSpecial(code).id));
            }
            Assert.Throws<KeyNotFoundException>(() => repo.GetBuilding("none"));

            Assert.Equal(Enumerable.Range(1, repo.GetSkill("mayor").levels.Length), repo.GetSkill("mayor").levels.Select(l => l.level));
            foreach (string id in new[] { "youtuber", "millionaire", "entertainer" })
                Assert.Contains(repo.GetLimitSkill(id).type, new[] { "tap", "time" });
            // Every limited skill must have a value above 1 and a positive limit and interval.
            Assert.Equal(repo.GetLimitSkillList().Length, repo.GetLimitSkillList().Count(s => s.value > 1 && s.limit > 0 && s.interval > 0));
            Shop[] shops = repo.GetShopList();
            Assert.Contains(shops, s => s.type == "reward" && s.coin > 0 && s.interval > 0);
            Assert.Contains(shops, s => s.type == "reward" && s.diamond > 0 && s.interval > 0);
            Assert.All(shops.Where(s => s.type != "reward"), s => Assert.True(s.value > 0 && s.time > 0, s.id));
            Assert.Same(shops[2], repo.GetShop(shops[2].id));
            Assert.NotEmpty(repo.GetLoginBonusList());
            Assert.NotEmpty(repo.GetTipsList());
        }
    }
}
