/*
 * Wraps one SQLite connection that is opened in the constructor, with helpers that send raw SQL
 * text. The helpers cover transaction statements, non-query commands with optional named string
 * parameters, and reads that pass each row to a callback. Reads use either a new command or the
 * shared dbCommand, and both return the reader's StepCount. Dispose releases the connection.
 */
using System;
using System.Data.SQLite;

namespace fenmevik
{
    public class INSSQLiteNet : IDisposable
    {
        private string dbSource;
        public SQLiteConnection dbConnection;
        public SQLiteCommand dbCommand;        

        public delegate void CallbackEventHandler(SQLiteDataReader reader);
        public event CallbackEventHandler Callback; 

        /* Constructor */
        public INSSQLiteNet(string strSource)
        {
            Open(strSource);
        }        
        /* @func Open */
        public void Open(string strSource) 
        {
            // The path is wrapped in double quotes inside the connection string, so a path with
            // spaces or semicolons stays one value; Version=3 selects SQLite 3.
            dbSource = "Data Source=\"" + strSource + "\";Version=3;";
            dbConnection = new SQLiteConnection(dbSource);            
            // dbCommand is bound to this connection and reused by every Select call.
            dbCommand = new SQLiteCommand(this.dbConnection);
            // The connection opens at once, so the constructor throws if the database file cannot
            // be opened.
            this.dbConnection.Open();
            return;
        }
        /* @func Close */
        public void Close()
        {
            this.dbConnection.Close();
            return;
        }
        public void Dispose()
        {
            dbConnection.Dispose();
            GC.SuppressFinalize(this);
            return;
        }
        /* @func transaction begin */
        public void BEGIN() 
        {
            // END is SQLite's synonym for COMMIT, so END, UNLOCK and COMMIT all send statements
            // with the same effect.
            ExecuteNonQuery("BEGIN;");
            return;
        }
        /* @func transaction end */
        public void END() 
        {
            ExecuteNonQuery("END;");
            return;
        }
        /* @func lock database */
        public void LOCK() 
        {
            ExecuteNonQuery("PRAGMA locking_mode = DEFERRED;");
            // A deferred transaction takes no database lock until its first read or write.
            ExecuteNonQuery("BEGIN DEFERRED;");
            return;
        }
        /* @func unlock database */
        public void UNLOCK() 
        {
            ExecuteNonQuery("END;");
            return;
        }
        /* @func COMMIT */
        public void COMMIT()
        {
            ExecuteNonQuery("COMMIT;");
            return;
        }
        /* @func ROLLBACK */
        public void ROLLBACK() 
        {
            ExecuteNonQuery("ROLLBACK;");
            return;
        }

        /// <summary>
        /// This fallback is used by the readers when no callback is given; it ignores the row, so
        /// the loop only advances the reader.
        /// </summary>
        private void DbCallback(SQLiteDataReader reader)
        {
        }

        /* @func ExecuteNonQuery with query string */
        public int ExecuteNonQuery(string strQuery)
        {
            // Each call builds a new command and leaves the shared dbCommand untouched. The return
            // value is the number of affected rows.
            SQLiteCommand dbExecuteCommand = dbConnection.CreateCommand();
            dbExecuteCommand.CommandText = strQuery;

            return dbExecuteCommand.ExecuteNonQuery();
        }
        /* @func ExecuteNonQuery with query string, Parameter array 
         * @param strQuery query string
         * @param param Parameter String array
         * */
        public int ExecuteNonQuery(string strQuery, string [,]param)
        {
            SQLiteCommand dbExecuteCommand = dbConnection.CreateCommand();

            dbExecuteCommand.CommandType = System.Data.CommandType.Text;
            dbExecuteCommand.CommandText = strQuery;

            // param is an n-by-2 array: column 0 holds the name and column 1 the value. For
            // example, {{"@id","5"}} binds @id to the string "5", and an array with zero rows adds
            // no parameters.
            for (int i = 0; i < param.GetLength(0); i++) 
            {
                dbExecuteCommand.Parameters.Add(new SQLiteParameter(param[i, 0], param[i, 1]));
            }

            return dbExecuteCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// The Callback parameter hides the Callback event inside this method, so only the argument
        /// is used, with a null argument falling back to DbCallback.
        /// </summary>
        public int ExcuteReader(string strQuery, CallbackEventHandler Callback)
        {
            using (SQLiteCommand dbReaderCommand = this.dbConnection.CreateCommand())
            {
                dbReaderCommand.CommandText = strQuery;

                using (SQLiteDataReader reader = dbReaderCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (Callback != null)
                            Callback(reader);
                        else
                            DbCallback(reader);
                    }

                    return reader.StepCount;
                }
            }
        }

        public int Select(string strSelect, CallbackEventHandler Callback) 
        {
            // "Select " is put in front of the caller's text, so "name FROM user" runs "Select
            // name FROM user". The shared dbCommand is reused, so calls on one instance must not
            // overlap.
            this.dbCommand.CommandText = "Select " + strSelect;
            using (SQLiteDataReader reader = dbCommand.ExecuteReader())
            {
                while (reader.Read())
                {
                    if (Callback != null)
                        Callback(reader);
                    else
                        DbCallback(reader);
                }

                return reader.StepCount;
            }
        }
    }
}
