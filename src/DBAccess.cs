/*
 * Static helpers that open the SQLite database file cannondunk.db on each call to read or update
 * player stars, stage progress and uniform selection. Stage rows are keyed by Level and No, and
 * NextStageFlg marks the furthest unlocked stage; GoalController reads the current row, writes
 * clear info, moves that flag and then recomputes the star total. Numeric strings go through
 * ToSqlNumber before being embedded in query text. Methods that loop over rows keep the last row's
 * value, or a default when no row is returned.
 */
using System.Collections.Generic;
using UnityEngine;

public class DBAccess : MonoBehaviour
{

    // -----------------------------ゲームマスタ-----------------------------
    // ---------------------------プレイヤー情報テーブル---------------------------
    // robotスターの総数
    public static int SelectStarCount()
    {
        // Returns StarTotalCount from the last PlayerData row, or 0 when the table is empty.
        var sqlDB = new SqliteDatabase(loadDBName);
        string query = "SELECT * FROM PlayerData";
        var dataTable = sqlDB.ExecuteQuery(query);
        int result = 0;

        foreach (DataRow row in dataTable.Rows)
        {
            result = (int)row["StarTotalCount"];
        }

        return result;
    }

    // robotスターの更新
    public static void UpdateTotalStar()
    {
        var sqlDB = new SqliteDatabase(loadDBName);

        string query;
        // Recomputes the total as the sum of Star over every StageMastar row and writes it to
        // every PlayerData row; it must run after UpdateClearInfo for a new score to count.
        query = "UPDATE PlayerData SET StarTotalCount = (SELECT SUM(Star) FROM StageMastar)";
        sqlDB.ExecuteQuery(query);
    }

    // -----------------------制服マスタテーブル---------------------------
    // 選択した制服を更新
    public static void UpdateUniform(int uniformNo)
    {
        var sqlDB = new SqliteDatabase(loadDBName);

        string query;
        // Clearing every selected flag first leaves only the given id selected; if no row has that
        // id, none stays selected.
        query = "UPDATE UniformMaster SET SelectFlg = 0 WHERE SelectFlg = 1";
        sqlDB.ExecuteQuery(query);
        query = "UPDATE UniformMaster SET SelectFlg = 1 WHERE id =" + uniformNo.ToString();
        sqlDB.ExecuteQuery(query);
    }

    // -----------------------------ステージマスタ-----------------------------
    // 現在ステージ情報の抽出
    public static DataRow SelectCurrentStageInfo(string stageLevel, string stageNo)
    {
        var sqlDB = new SqliteDatabase(loadDBName);
        // A non-numeric level or number becomes NULL, which matches no row.
        string query = "SELECT * FROM StageMastar WHERE Level = " + ToSqlNumber(stageLevel) + " AND No = " + ToSqlNumber(stageNo);
        var dataTable = sqlDB.ExecuteQuery(query);

        // Returns the first matching row, so callers need the stage to exist.
        return dataTable.Rows[0];
    }

    // 次ステージ情報を抽出　（次ステージフラグ='1'）
    public static string getNextStage()
    {
        var sqlDB = new SqliteDatabase(loadDBName);
        string query = "SELECT * FROM StageMastar where NextStageFlg = '1'";
        var dataTable = sqlDB.ExecuteQuery(query);
        string result = null;

        foreach (DataRow row in dataTable.Rows)
        {
            // Formats as "Level-No", so Level 2 and No 7 give "2-7"; with several flagged rows the
            // last one wins, and with none the result is null.
            result = ((int) row["Level"]).ToString() + "-" + ((int) row["No"]).ToString();
        }

        return result;
    }

    // 指定ステージのnext情報を抽出
    public static string getNextStage(string targetLevel, string targetNo)
    {
        var sqlDB = new SqliteDatabase(loadDBName);
        string query = "SELECT * FROM StageMastar where Level =" + ToSqlNumber(targetLevel) + " AND no = " + ToSqlNumber(targetNo);
        var dataTable = sqlDB.ExecuteQuery(query);
        string result = null;

        foreach (DataRow row in dataTable.Rows)
        {
            // Gives the stored successor of the given stage, such as "3-1", which GoalController
            // prefixes with "Stage" to form the next scene name; null when the stage is not found.
            result = ((int)row["NextLevel"]).ToString() + "-" + ((int)row["NextNo"]).ToString();
        }

        return result;
    }

    // 次ステージフラグの更新 
    public static void UpdateNextStage(string targetLevel, string targetNo)
    {
        var sqlDB = new SqliteDatabase(loadDBName);

        string query;
        //初期化
        query = "UPDATE StageMastar SET NextStageFlg = 0 WHERE NextLevel = " + ToSqlNumber(targetLevel) + " AND NextNo = " + ToSqlNumber(targetNo);
        sqlDB.ExecuteQuery(query);

        //フラグ更新
        query = "UPDATE StageMastar SET NextStageFlg = 1 WHERE Level = " + ToSqlNumber(targetLevel) + " AND No = " + ToSqlNumber(targetNo);
        sqlDB.ExecuteQuery(query);
    }

    //stage情報の更新
    public static void UpdateClearInfo(string stageLevel, string stageNo, int starCount)
    {
        var sqlDB = new SqliteDatabase(loadDBName);

        string query;
        // Sets ClearFlg and overwrites Star together; starCount is an int, so it needs no
        // conversion before embedding.
        query = "UPDATE StageMastar SET ClearFlg = '1', Star = " + starCount + " WHERE Level = " + ToSqlNumber(stageLevel) + " AND No = " + ToSqlNumber(stageNo);
        sqlDB.ExecuteQuery(query);
    }

    //stage情報の更新（robot型以外）
    public static void UpdateClearInfo(string stageLevel, string stageNo)
    {
        var sqlDB = new SqliteDatabase(loadDBName);

        string query;
        // Marks the stage cleared and leaves its Star value unchanged.
        query = "UPDATE StageMastar SET ClearFlg = '1' WHERE Level = " + ToSqlNumber(stageLevel) + " AND No = " + ToSqlNumber(stageNo);
        sqlDB.ExecuteQuery(query);
    }

    // 解除済みエリア数取得
    public static int selectUnlockLevel()
    {
        var sqlDB = new SqliteDatabase(loadDBName);
        string query = "SELECT Level FROM StageMastar WHERE NextStageFlg = '1'";
        var dataTable = sqlDB.ExecuteQuery(query);
        // Defaults to level 1 when no stage is flagged; a flag on stage 3-5 yields 3.
        int result = 1;

        foreach (DataRow row in dataTable.Rows)
        {
            result = (int)row["Level"];
        }

        return result;
    }

    //------------stageMaster
    // ステージ情報を抽出
    public class StageDetail
    {
        /// <summary>
        /// Holds one StageMastar row for display; the two flags are bools converted from the
        /// table's integer values.
        /// </summary>
        public int no;
        public int star;
        public bool nextStageFlg;
        public bool clearFlg;

        public int getNo()
        {
            return this.no;
        }

        public int getStar()
        {
            return this.star;
        }

        public bool isNextStageFlg()
        {
            return this.nextStageFlg;
        }

        public bool isClearFlg()
        {
            return this.clearFlg;
        }

        public void setNo(int no)
        {
            this.no = no;
        }

        public void setStar(int star)
        {
            this.star = star;
        }

        public void setNextStageFlg(int nextStage)
        {
            // Only exactly 1 counts as true; 0 or any other value gives false.
            if (nextStage == 1)
            {
                this.nextStageFlg = true;
            }
            else
            {
                this.nextStageFlg = false;
            }
        }

        public void setClearFlg(int clear)
        {
            if (clear == 1)
            {
                this.clearFlg = true;
            }
            else
            {
                this.clearFlg = false;
            }
        }
    }

    // wherestage以下の情報を抽出する
    public static List<StageDetail> stageDetails(int level)
    {
        var sqlDB = new SqliteDatabase(loadDBName);
        // The aliases fix the key names used by the row lookups below; an unknown level gives an
        // empty list.
        string query = "SELECT no as no, star as star, nextStageFlg as nextStageFlg, clearFlg as clearFlg FROM StageMastar WHERE level = " + level.ToString();
        var dataTable = sqlDB.ExecuteQuery(query);
        List<StageDetail> stageDetails = new List<StageDetail>();

        foreach (DataRow row in dataTable.Rows)
        {
            StageDetail stageDetail = new StageDetail();
            int no = (int)row["no"];
            stageDetail.setNo(no);

            int star = (int)row["star"];
            stageDetail.setStar(star);

            int nextStageFlg = (int)row["nextStageFlg"];
            stageDetail.setNextStageFlg(nextStageFlg);

            int clearFlg = (int)row["clearFlg"];
            stageDetail.setClearFlg(clearFlg);

            stageDetails.Add(stageDetail);
        }

        return stageDetails;
    }

    //--制服マスタ

    //レベルの解放済みの最大IDを取得
    public static int SelectUnLockUniform()
    {
        var sqlDB = new SqliteDatabase(loadDBName);
        // Highest unlocked uniform id, with 1 as the default when the query returns no rows.
        string query = "SELECT MAX(ID) as id FROM UniformMaster WHERE UnLockFlg = '1'";
        var dataTable = sqlDB.ExecuteQuery(query);
        int result = 1;

        foreach (DataRow row in dataTable.Rows)
        {
            result = (int)row["id"];
        }

        return result;
    }

    //レベルの選択中IDを取得
    public static int SelectUniform()
    {
        var sqlDB = new SqliteDatabase(loadDBName);
        // Id of the selected uniform; UpdateUniform keeps at most one selected, and 1 is the
        // default when none is.
        string query = "SELECT ID as id FROM UniformMaster where selectFlg = '1'";
        var dataTable = sqlDB.ExecuteQuery(query);
        int result = 1;

        foreach (DataRow row in dataTable.Rows)
        {
            result = (int)row["id"];
        }

        return result;
    }

    //レベルの次の情報を所得
    public static int SelectNextUniformCount()
    {
        var sqlDB = new SqliteDatabase(loadDBName);
        // Number of still-locked uniforms; UnLockImageController stops when this is 0.
        string query = "SELECT Count(ID) as count FROM UniformMaster where UnLockFlg = '0'";
        var dataTable = sqlDB.ExecuteQuery(query);
        int result = 0;

        foreach (DataRow row in dataTable.Rows)
        {
            result = (int)row["count"];
        }

        return result;
    }

    //レベルの次の情報を所得
    public static int[] SelectNextUniform()
    {
        var sqlDB = new SqliteDatabase(loadDBName);
        // MIN(ID) picks the lowest locked id, and SQLite takes the bare NeedStars column from that
        // same row.
        string query = "SELECT MIN(ID) as id, NeedStars FROM UniformMaster where UnLockFlg = '0'";
        var dataTable = sqlDB.ExecuteQuery(query);
        // The array always has length 2 and stays {0, 0} when no uniform is locked: the aggregate
        // then still gives one row, with a null id, which is skipped.
        int[] result = new int[2];

        foreach (DataRow row in dataTable.Rows)
        {
            if (row["id"] == null)
            {
                continue;
            }
            result[0] = (int)row["id"];
            result[1] = (int)row["NeedStars"];
        }

        return result;
    }

    //レベルの解放済み情報を更新
    public static void UpdateUnLockUniform(int targetId)
    {
        var sqlDB = new SqliteDatabase(loadDBName);

        string query;
        // Uniforms unlock in id order, because SelectNextUniform always offers the lowest locked
        // id next.
        query = "UPDATE UniformMaster SET UnlockFlg = 1 WHERE id = " + targetId;
        sqlDB.ExecuteQuery(query);
    }

    // 数値以外はSQLに埋め込まない
    private static string ToSqlNumber(string value)
    {
        // Parsing and reformatting leaves only an optional minus sign and digits: " 07" becomes
        // "7", while "1a" or null become NULL.
        int number;
        if (int.TryParse(value, out number))
        {
            return number.ToString();
        }
        return "NULL";
    }

    /// <summary>
    /// File name passed to every SqliteDatabase constructor in this class.
    /// </summary>
    private static string loadDBName = "cannondunk.db";
}
