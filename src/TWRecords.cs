/*
 * Plain record of a user, server, game, description, time and path.
 */
using SDK;
using System;

public class TWRecords
{
    public String userId;
    public String serverId;
    public String desc;
    public String gameId;
    public long time;
    public String path;
}
