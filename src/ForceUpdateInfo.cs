/*
 * Plain data holder for a force-update record, mixing string fields with a long createTime and
 * integer flags.
 */
using System;


public class ForceUpdateInfo
{
    public string updateId;
    public String appId;
    public String channelId;
    public String status;
    public String tipText;
    public String updateAddress;
    public long createTime;
    public int urlType;
    public String backUrl;
    public String targetVersion;
    public int forceUpdate;
}
