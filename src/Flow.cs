/*
 * Flow ties one color's Head endpoints to the ordered list of Dot cells drawn between them. AddDot
 * and RemoveDot keep ListDot and each dot's DotFlow in step. IsFullFlow checks whether both ends
 * of the list sit on heads; if they do, it switches the heads to Connect. That starts
 * ConnectAnimation: a face bounce on one head, an arrow pulse running along the dots, then a
 * bounce on the other head, and the same cycle starting back from there. CleanDot trims dots from
 * the end of the list, optionally reversing and respawning the list first.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Flow
{
    /// <summary>
    /// ListHead holds the endpoints. ListDot is the drawn path in order, and its first or last
    /// entry may share a head's cell.
    /// </summary>
    public List<Head> ListHead = new List<Head>();
    public List<Dot> ListDot = new List<Dot>();

    /// <summary>
    /// The color comes from the first head; a flow with no heads reports ColorType.None.
    /// </summary>
    public ColorType GetColorType()
    {
        if (ListHead.Count == 0)
        {
            return ColorType.None;
        }

        return ListHead[0].colorType;
    }

    /// <summary>
    /// Sets the head's DotFlow directly rather than going through FlowAdd.
    /// </summary>
    public void AddHead(Head dot)
    {
        ListHead.Add(dot);
        dot.DotFlow = this;
    }

    /// <summary>
    /// A dot is never listed twice, but FlowAdd still runs, so adding it again refreshes its
    /// DotFlow.
    /// </summary>
    public void AddDot(Dot dot)
    {
        dot.FlowAdd(this);
        if (ListDot.Contains(dot) == false)
        {
            ListDot.Add(dot);
        }
    }

    public void RemoveDot(Dot dot)
    {
        ListDot.Remove(dot);
        dot.FlowRemove(this);
    }

    public bool HeadInFlow(Dot dot)
    {
        for (int i = 0; i < ListHead.Count; i++)
        {
            if (ListHead[i] == dot)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Applies the status to every head; connectFlag keeps only the last head's result, which is
    /// true when that head's status changed. Any status other than Connect resets all dots except
    /// the last one to DotStatus.None. For Connect with a changed head, the head on ListDot[0]
    /// starts the animation, otherwise ListHead[1] does. The Connect branch needs at least two dots
    /// and two heads.
    /// </summary>
    public void SetHeadStatus(HeadStatus status)
    {
        bool connectFlag = false;
        for (int i = 0; i < ListHead.Count; i++)
        {
            if (status == HeadStatus.Connect)
            {
                Dot dot = null;
                if (ListHead[i].Row == ListDot[0].Row && ListHead[i].Col == ListDot[0].Col)
                {
                    dot = ListDot[1];
                }
                else
                {
                    dot = ListDot[ListDot.Count - 2];
                }
            }

            connectFlag = ListHead[i].SetHeadStatus(status);
        }

        // The last dot is skipped, matching ConnectAnimation, which also leaves it out of the
        // arrow run.
        for (int i = 0; i < ListDot.Count - 1; i++)
        {
            Dot dot = ListDot[i];
            if (status != HeadStatus.Connect)
            {
                dot.SetDotStatus(DotStatus.None, 0, 0f);
            }
        }

        if (status == HeadStatus.Connect && connectFlag == true)
        {
            Head startHead;
            if (ListHead[0].Row == ListDot[0].Row && ListHead[0].Col == ListDot[0].Col)
            {
                startHead = ListHead[0];
            }
            else
            {
                startHead = ListHead[1];
            }

            ConnectAnimation(startHead);
        }
    }

    /// <summary>
    /// Each of the first Count-1 dots gets an arrow delayed by 0.15s per step, counted from the
    /// start head's end of the list. For example, with five dots starting from ListDot[0], dots 0
    /// to 3 start at 0, 0.15, 0.3 and 0.45s. When flipped, the order is reversed and the arrows are
    /// mirrored. The chain continues only while no head's face sequence is killed before its
    /// callback fires.
    /// </summary>
    public void ConnectAnimation(Head startHead)
    {
        float t1 = 0.15f;
        float sumtime = t1 * ListDot.Count;

        Head EndHead;
        bool flipX = false;
        if(startHead == ListHead[0])
        {
            EndHead = ListHead[1];
        }
        else
        {
            EndHead = ListHead[0];
        }

        // A start head on ListDot[0] runs forward; otherwise the arrows are mirrored and run from
        // the far end.
        if (startHead.Row == ListDot[0].Row && startHead.Col == ListDot[0].Col)
        {
            flipX = false;
        }
        else
        {
            flipX = true;
        }
        
     
        startHead.ConnectFaceFrontAnimation(new Callback(
            ()=>
            {
                for (int i = 0; i < ListDot.Count - 1; i++)
                {
                    Dot dot = ListDot[i];

                    float ConnectDelay = t1 * i;
                    float waitNext = t1 * i;
                    if (flipX)
                    {
                        ConnectDelay = t1 * (ListDot.Count - 2 - i);
                        waitNext = t1 * (ListDot.Count - 2 - i);
                    }

                    float Remaining = sumtime - ConnectDelay;

                    Callback cb = null;
                    bool callbackFlag = false;
                    // The callback goes on the dot with the largest delay: index Count-2 going
                    // forward, or index 0 when flipped. It bounces EndHead and then restarts the
                    // cycle from EndHead.
                    if(i == ListDot.Count - 2 && !flipX)
                    {
                        callbackFlag = true;
                    }
                    else if(flipX == true && i == 0)
                    {
                        callbackFlag = true;
                    }


                    if (callbackFlag)
                    {
                        cb = new Callback(
                        ()=>
                        {
                            EndHead.ConnectFaceFrontAnimation(new Callback(
                                ()=>
                                {
                                    this.ConnectAnimation(EndHead);
                                }
                            ));
                        });
                    }

                    dot.SetDotStatus(DotStatus.Connect, waitNext, Remaining, flipX, cb);
                }
            }
        )
        );


    }

    public void WinAnimation()
    {
        for (int i = 0; i < ListHead.Count; i++)
        {
            ListHead[i].WinAnimation();
        }
    }

    /// <summary>
    /// Returns true only when ListDot has at least two dots and every head sits on its first or
    /// last cell. A flow with no heads passes the loop. On success it also switches the heads to
    /// Connect.
    /// </summary>
    public bool IsFullFlow()
    {
        int count = ListDot.Count;
        if (count < 2)
        {
            return false;
        }

        for (int i = 0; i < ListHead.Count; i++)
        {
            Head head = ListHead[i];
            if (head.Row == ListDot[0].Row && head.Col == ListDot[0].Col)
            {
                continue;
            }

            if (head.Row == ListDot[ListDot.Count - 1].Row && head.Col == ListDot[ListDot.Count - 1].Col)
            {
                continue;
            }

            return false;
        }

        Debug.Log("闭合了");
        SetHeadStatus(HeadStatus.Connect);

        return true;

    }

    /// <summary>
    /// Returns true when the dot's index falls in the second half of ListDot; an absent dot counts
    /// as index 0. For example, with 5 dots count/2 is 2, so indices 2, 3 and 4 are front.
    /// </summary>
    public bool IsFrontDot(Dot dot)
    {
        int count = ListDot.Count;

        int index = 0;
        for (int i = 0; i < ListDot.Count; i++)
        {
            if (ListDot[i] == dot)
            {
                index = i;
                break;
            }
        }

        if (index < count / 2)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Removes from the end so indices stay valid, and each dot goes through FlowRemove.
    /// </summary>
    public void CleanDot()
    {
        for (int i = ListDot.Count - 1; i >= 0; i--)
        {
            this.RemoveDot(ListDot[i]);
        }
    }


    /// <summary>
    /// When front is false, ListDot is first reversed, each dot is respawned as a Line pointing at
    /// its successor, and the new last dot is respawned as None. Dots are then removed from the end
    /// back to the given dot. If TouchDot is set, that dot is emptied and kept. Otherwise it is
    /// removed, and the dot before it is emptied but kept. An absent dot causes every dot to be
    /// removed. A single leftover dot is removed as well.
    /// </summary>
    public void CleanDot(Dot dot, bool front,bool TouchDot)
    {
        ColorType colorType = this.GetColorType();

        if (front)
        {
        }
        else
        {
            int count = ListDot.Count;
            List<Dot> list = new List<Dot>();
            for (int i = 0; i < count; i++)
            {
                Dot d = ListDot[i];
                list.Add(d);
            }

            ListDot.Clear();
            for(int i = count - 1;i >=0 ;i--)
            {
                Dot d = list[i];
                ListDot.Add(d);
            }


            //连接线路并刷新列表
        for (int i = 0; i < ListDot.Count; i++)
        {
            Dot d = ListDot[i];
            Dot nextDot = null;
            if (i < ListDot.Count - 1)
            {
                nextDot = ListDot[i + 1];
            }
   
            LineDirection dir = LineDirection.None;
            if (nextDot != null)
            {
                Debug.Log("反向 row:" + d.Row + " col:" + d.Col
                + "  next Row:" + nextDot.Row + " Col:" + nextDot.Col);

                // On the same row the step is horizontal, and a smaller next Col means Left.
                // Otherwise a smaller next Row means Up; for example, (2,3) to (1,3) gives Up.
                if (d.Row == nextDot.Row)
                {
                    if (nextDot.Col < d.Col)
                    {
                        dir = LineDirection.Left;
                    }
                    else
                    {
                        dir = LineDirection.Right;
                    }
                }
                else
                {
                    if (nextDot.Row < d.Row)
                    {
                        dir = LineDirection.Up;
                    }
                    else
                    {
                        dir = LineDirection.Down;
                    }
                }

                d.SpawnDot(DotType.Line, d.Row, d.Col, dir, colorType);
            }
            else if (i == ListDot.Count - 1)
            {
                // The new tail gets DotType.None, which clears its sprite and its DotFlow, though
                // it stays in ListDot.
                d.SpawnDot(DotType.None, d.Row, d.Col, dir, colorType);
            }
            else
            {

            }
        }
        

        }

   

        bool clean = false;
        for (int i = ListDot.Count - 1; i >= 0; i--)
        {
            Dot d = ListDot[i];
            if (d == dot)
            {
                if (TouchDot)
                {
                    d.SetEmpty();
                    break;
                }
                else
                {
                    RemoveDot(ListDot[i]);
                    clean = true;
                }

            }
            else
            {
                if (clean == false)
                {
                    RemoveDot(ListDot[i]);
                }
                else
                {
                    d.SetEmpty();
                }

                if (clean)
                {
                    break;
                }
            }
        }

        if (ListDot.Count == 1)
        {
            RemoveDot(ListDot[0]);
        }

  
    }
}
