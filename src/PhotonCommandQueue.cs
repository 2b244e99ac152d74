/*
 * Keeps network commands ordered by frame, then sender id, then message id, and runs them one at a
 * time from the front. AddCommand appends and re-sorts the list, while TickCommand tries only the
 * head command on each call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PhotonCommandQueue : MonoBehaviour
{
    private List<PhotonYatzyPlayer.NetworkCommandObject> commandQueue;

    void Awake()
    {
        commandQueue = new List<PhotonYatzyPlayer.NetworkCommandObject>();
    }

    public void AddCommand(PhotonYatzyPlayer.NetworkCommandObject command)
    {
        commandQueue.Add(command);
        // Re-sorting after each add keeps the earliest frame at index 0, with sender and message
        // ids ordering commands within one frame.
        commandQueue.Sort((o1, o2) =>
        {
            if (o1.frame < o2.frame)
                return -1;
            if (o1.frame > o2.frame)
                return 1;
            if (o1.senderId < o2.senderId)
                return -1;
            if (o1.senderId > o2.senderId)
                return 1;
            if (o1.messageId < o2.messageId)
                return -1;
            return 1;
        });
        MLog.Log("NetworkCommand", "Add", name, CommandsToString());
    }

    public void TickCommand()
    {
        if (commandQueue.Count > 0)
        {
            PhotonYatzyPlayer.NetworkCommandObject command = commandQueue[0];
            MLog.Log("NetworkCommand", "Exe", command.name, CommandsToString());
            // Starting at true means a command that throws is logged and removed rather than
            // retried.
            bool retVal = true;
            try
            {
                retVal = command.networkCommand();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            if (retVal)
            {
                commandQueue.RemoveAt(0);
                MLog.Log("NetworkCommand", "Consume", command.name, CommandsToString());
            }
            else
            {
                // A false result leaves the command at the head, so every later command waits for
                // it until a later tick.
                MLog.Log("NetworkCommand", "Postpone", command.name, CommandsToString());
            }
        }
    }
    
    private string CommandsToString()
    {
        string commands_s = "{";
        foreach(PhotonYatzyPlayer.NetworkCommandObject command in commandQueue)
        {
            commands_s += command.name + "(" + command.frame + "_" + command.senderId + "_" + command.messageId + "),";
        }
        commands_s += "}";
        return commands_s;
    }

}
