/*
 * Receives the one callback Database.Init promises once the database is open and its tables are
 * built.
 */
public interface DatabaseListener
{
	void OnDatabaseInit();
}
