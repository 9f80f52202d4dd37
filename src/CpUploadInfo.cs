/*
 * Plain data holder for role and server details, kept as string fields with placeholder defaults,
 * plus string lists for balances, relationships, lists, counts, coins and costs. Every value,
 * numbers included, is a string, and every list starts empty rather than null.
 */
using System.Collections.Generic;


public class CpUploadInfo
{
    /// <summary>
    /// top_balance_type_id_list
    /// </summary>
    public List<string> balanceids = new List<string>();
    /// <summary>
    /// top_balance_type_name_list
    /// </summary>
    public List<string> balancenames = new List<string>();
    /// <summary>
    /// top_balance_value_list
    /// </summary>
    public List<string> balancenums = new List<string>();
    /// <summary>
    /// Nothing in this class keeps these lists the same length, so whoever fills them must add
    /// matching entries to the related lists themselves.
    /// </summary>
    public List<string> roleids = new List<string>();
    public List<string> intimacys = new List<string>();
    public List<string> nexusids = new List<string>();
    public List<string> nexusnames = new List<string>();
    public List<string> listids = new List<string>();
    public List<string> listnames = new List<string>();
    public List<string> nums = new List<string>();
    public List<string> coins = new List<string>();
    public List<string> costs = new List<string>();

    /// <summary>
    /// type defaults to enterServer and the zone to 1 with a test-server name, so an instance left
    /// unfilled still carries values that look real.
    /// </summary>
    public string type = "enterServer";
    public string zoneid = "1";
    public string zonename = "测试服";

    // 角色ID
    public string roleid = "0";
    // 角色名字
    public string rolename = "rolename";
    // 角色职业id
    public string professionid = "1";
    // 角色职业名称
    public string profession = "职业";
    // 角色性别
    public string gender = "男";

    // 角色职业角色id  
    // 进入 名字职业 不替换
    public string professionroleid = "0";
    // 角色职业角色名称
    public string professionrolename = "无";

    // 角色等级
    public string rolelevel = "1";
    // 角色战力
    public string power = "0";
    // 角色vip
    public string vip = "0";
    // 角色社团ID
    // 进入服务器时：留空
    public string partyid = "0";
    // 社团名字 
    public string partyname = "partyname";

    // 社团角色Id 
    // 进入服务器时：留空
    public string partyroleid = "0";
    // 社团角色名称
    public string partyrolename = "partyrolename";

    // 角色当前关卡 
    public string chapter = "1";


    // 角色所处服务器Id 
    public string serverId = "0";
    // 角色所处服务器名称
    public string serverName = "serverName";

    // 角色游戏币 
    public string balance = "0";
    // 角色排名 
    public string ranking = "0";
    // 角色好友列表 
    public string friendlist = "";
}
