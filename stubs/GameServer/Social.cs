// Stands in for the game server's part between accounts: chat, friends, mail, the city rank, the city battle's
// opponent and the bounty board. Built by GameServer.csproj with Server.cs.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using VelteLix;

namespace GameServer
{
    public partial class Server
    {
        // Rows of a friend list page.
        const int FriendPage = 8;

        partial class Account
        {
            // The uids on each list of the friend window, by its kind: hao_you (friends), hao_you_qing_qiu
            // (requests to this account), hei_ming_dan (the black list) and enemy (who attacked its city).
            public Dictionary<string, List<string>> lists = new Dictionary<string, List<string>>();
            // The mail sent to this account.
            public List<Mail> mail = new List<Mail>();
        }

        class Mail
        {
            public string kind;
            // mailId#fromUid#fromName#title#content#time#read, as MailModule reads it.
            public string[] row;
        }

        // The published bounties, each the pursue_publish order with its pursueId, publisher and receiveCount.
        readonly List<PursueSendBean> bounties = new List<PursueSendBean>();
        int mailCount;

        // Each order is answered for the account signed in on its connection: a chat line goes to the other signed-in
        // accounts (only to its target on chanel 1); friendList answers the asked kind's page, and friendAction asks
        // for, grants, refuses and removes friends; sendMail keeps the mail for each recipient, mailList answers the
        // asker's mail of a kind and mailAction reads or removes one; rankHandler ranks the accounts with a nick name
        // by the sum of their buildings' levels; attack_city without a uid attacks another account's city, and
        // fight_result makes the attacker an enemy of the attacked; pursue_publish keeps a bounty on an enemy, paid
        // from the purse, and pursue_handler answers the bounties to take, the asker's own and the ones it took.
        partial void Social(object order, object reply)
        {
            lock (sync)
            {
                Account me;
                if (connection == null || !sessions.TryGetValue(connection, out me))
                {
                    return;
                }
                ChatSendBean say = order as ChatSendBean;
                FriendListSendBean listOf = order as FriendListSendBean;
                FriendListRecvBean list = reply as FriendListRecvBean;
                FriendActionSendBean act = order as FriendActionSendBean;
                FriendActionRecvBean acted = reply as FriendActionRecvBean;
                SendMailSendBean write = order as SendMailSendBean;
                MailListRecvBean mailList = reply as MailListRecvBean;
                MailActionSendBean mailAct = order as MailActionSendBean;
                RankRecvBean rank = reply as RankRecvBean;
                AttackCitySendBean attack = order as AttackCitySendBean;
                AttackCityRecvBean attacked = reply as AttackCityRecvBean;
                FightResultSendBean result = order as FightResultSendBean;
                PursueSendBean pursue = order as PursueSendBean;
                PursuePublishRecvBean published = reply as PursuePublishRecvBean;
                PursueHandlerRecvBean pursued = reply as PursueHandlerRecvBean;
                Account other;
                if (say != null)
                {
                    ChatRecvBean line = (ChatRecvBean)reply;
                    line.msg = say.message ?? string.Empty;
                    line.uid = me.uid;
                    line.userName = me.nickName ?? string.Empty;
                    byte[] frame = Sockets.pack(recvByName["chat"].id, ProtoBufUtil.toBytes(line));
                    foreach (KeyValuePair<TcpClient, Account> session in sessions)
                    {
                        if (session.Value != me && (say.chanel != 1 || session.Value.uid == say.target))
                        {
                            Write(session.Key, frame);
                        }
                    }
                }
                else if (list != null)
                {
                    List<string> uids = Uids(me, listOf.kind);
                    int page = Math.Max(1, listOf.page);
                    list.page = page;
                    list.pageCount = Math.Max(1, (uids.Count + FriendPage - 1) / FriendPage);
                    list.list = new List<FriendDataBean>();
                    for (int i = (page - 1) * FriendPage; i < uids.Count && i < page * FriendPage; i++)
                    {
                        other = accountsByUid[uids[i]];
                        list.list.Add(new FriendDataBean { uid = other.uid, screenName = other.nickName ?? string.Empty, sign = string.Empty, level = 1, roleKind = other.roleKind ?? string.Empty });
                    }
                }
                else if (acted != null)
                {
                    if (!accountsByUid.TryGetValue(act.targetUid ?? string.Empty, out other) || other == me)
                    {
                        acted.success = "N";
                        acted.msg = "没有这个玩家";
                        return;
                    }
                    if (act.act_kind == "add_friend_req" && !Uids(me, "hao_you").Contains(other.uid))
                    {
                        Add(other, "hao_you_qing_qiu", me);
                    }
                    else if (act.act_kind == "tong_yi_req" && Uids(me, "hao_you_qing_qiu").Remove(other.uid))
                    {
                        Add(me, "hao_you", other);
                        Add(other, "hao_you", me);
                    }
                    else if (act.act_kind == "ju_jue_req")
                    {
                        Uids(me, "hao_you_qing_qiu").Remove(other.uid);
                    }
                    else if (act.act_kind == "shan_chu")
                    {
                        Uids(me, act.list_kind).Remove(other.uid);
                        if (act.list_kind == "hao_you")
                        {
                            Uids(other, "hao_you").Remove(me.uid);
                        }
                    }
                    else if (act.act_kind == "add_hei_ming_dan")
                    {
                        Add(me, "hei_ming_dan", other);
                    }
                }
                else if (write != null && write.recv != null)
                {
                    foreach (string uid in write.recv)
                    {
                        if (accountsByUid.TryGetValue(uid ?? string.Empty, out other))
                        {
                            other.mail.Add(new Mail { kind = "personal", row = new string[] { "m" + (++mailCount), me.uid, me.nickName ?? string.Empty, write.title ?? string.Empty, write.data ?? string.Empty, DateTime.Now.ToString("yyyy-MM-dd HH:mm"), "N" } });
                        }
                    }
                }
                else if (mailList != null)
                {
                    mailList.mailList = new List<string>();
                    foreach (Mail mail in me.mail)
                    {
                        if (mail.kind == mailList.kind)
                        {
                            mailList.mailList.Add(string.Join("#", mail.row));
                        }
                    }
                }
                else if (mailAct != null)
                {
                    Mail mail = me.mail.Find(kept => kept.row[0] == mailAct.mailId);
                    if (mail != null && mailAct.selectKing == "read")
                    {
                        mail.row[6] = "Y";
                    }
                    else if (mail != null && mailAct.selectKing == "remove")
                    {
                        me.mail.Remove(mail);
                    }
                }
                else if (rank != null)
                {
                    foreach (Account kept in accountsByUid.Values)
                    {
                        int levels = 0;
                        int level;
                        foreach (string building in kept.buildings)
                        {
                            levels += int.TryParse(building.Split('#')[2], out level) ? level : 0;
                        }
                        if (kept.nickName != null)
                        {
                            rank.fightRankList.Add(new FightRankBean { fighting = levels, uid = kept.uid, nickName = kept.nickName });
                        }
                    }
                    rank.fightRankList.Sort((a, b) => b.fighting.CompareTo(a.fighting));
                }
                else if (attacked != null && string.IsNullOrEmpty(attack.attackedUid))
                {
                    other = null;
                    foreach (Account kept in accountsByUid.Values)
                    {
                        if (kept != me && kept.nickName != null && other == null)
                        {
                            other = kept;
                        }
                    }
                    attacked.success = other == null ? "N" : "Y";
                    attacked.msg = other == null ? "没有可攻击的城市" : string.Empty;
                    if (other != null)
                    {
                        Attacked(attacked, other);
                    }
                }
                else if (result != null && accountsByUid.TryGetValue(result.fightUid ?? string.Empty, out other) && other != me)
                {
                    Add(other, "enemy", me);
                }
                else if (published != null)
                {
                    if (!accountsByUid.TryGetValue(pursue.pursueUid ?? string.Empty, out other) || !Uids(me, "enemy").Contains(other.uid))
                    {
                        published.success = "N";
                        published.error = "请选择目标";
                        return;
                    }
                    if (!Pay(me, pursue.pursueMoney, 0, published))
                    {
                        published.error = "金币不足";
                        return;
                    }
                    pursue.pursueId = "p" + (bounties.Count + 1);
                    pursue.uid = me.uid;
                    pursue.nickName = me.nickName;
                    pursue.pursueName = other.nickName;
                    pursue.receiveCount = 0;
                    bounties.Add(pursue);
                    published.info = "发布成功";
                    published.pursueList = Bounties(me, bounty => true);
                }
                else if (pursued != null)
                {
                    pursued.pursueList = Bounties(me, bounty => true);
                    pursued.myList = Bounties(me, bounty => bounty.uid == me.uid);
                    pursued.ownerList = Bounties(me, bounty => bounty.ownerUid == me.uid);
                }
            }
        }

        // The uids on one of the account's lists.
        static List<string> Uids(Account account, string kind)
        {
            List<string> uids;
            if (!account.lists.TryGetValue(kind ?? string.Empty, out uids))
            {
                uids = account.lists[kind ?? string.Empty] = new List<string>();
            }
            return uids;
        }

        static void Add(Account account, string kind, Account other)
        {
            if (!Uids(account, kind).Contains(other.uid))
            {
                Uids(account, kind).Add(other.uid);
            }
        }

        // The rows of the bounties that the account sees (open to all, or to the publisher's friends) and that match.
        List<string> Bounties(Account account, Predicate<PursueSendBean> match)
        {
            List<string> rows = new List<string>();
            foreach (PursueSendBean b in bounties)
            {
                if ((b.pursueType == 1 || b.uid == account.uid || Uids(accountsByUid[b.uid], "hao_you").Contains(account.uid)) && match(b))
                {
                    rows.Add(string.Join("#", b.pursueId, b.uid, b.nickName, b.pursueUid, b.pursueName, b.pursueTitle, b.pursueMoney, b.pursueTime, b.entrustTime, b.receiveCount));
                }
            }
            return rows;
        }
    }
}
