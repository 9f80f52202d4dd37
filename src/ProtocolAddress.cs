/*
 * Holds default user agreement and privacy policy addresses, plus two more address fields that
 * start as String.Empty.
 */
using System;


public class ProtocolAddress
{ 
    public string userAgreementDefualt = "https://terms.example/user.htm"; //默认的用户协议地址
    public string privacyPolicyDefualt = "https://terms.example/privacy.html";  //默认的隐私协议地址
    public string userAgreement   = String.Empty;                  //用户协议
    public string privacyPolicy   = String.Empty;                  //隐私条款
}
