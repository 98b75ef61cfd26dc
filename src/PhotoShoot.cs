using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The photo studio the PhotoShootRequesters ask for player and shirt pictures. Requests wait in
/// a queue and a few are taken each frame; urgent ones go to the front. No 3D renderer exists in
/// this build, so each picture is a blank texture of the requested size, handed back through the
/// request's callback. When the instance is first
/// used, it is created on a persistent GameObject that survives scene loads.
/// </summary>
public class PhotoShoot : MonoBehaviour
{
    /// <summary>
    /// Pictures taken per frame.
    /// </summary>
    private const int PHOTOS_PER_FRAME = 8;

    private class PhotoRequest
    {
        public PhotoShootRequester requester;
        public int size;
        public Action<Texture2D> onDone;
    }

    private readonly LinkedList<PhotoRequest> _queue = new LinkedList<PhotoRequest>();

    static PhotoShoot _instance = null;

    public static PhotoShoot Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PhotoShoot>();
            }
            if (_instance == null)
            {
                GameObject go = new GameObject();
                go.name = "PhotoShoot";

                _instance = go.AddComponent<PhotoShoot>();

                if (_instance != null)
                    DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    /// <summary>
    /// Drops every picture still waiting. Returns true once the queue is empty.
    /// </summary>
    public bool ClearQueue()
    {
        AlreRix.Log("PHOTOSHOOT CLEAR QUEUE", _queue.Count);
        _queue.Clear();
        return _queue.Count == 0;
    }

    /// <summary>
    /// Queues a picture for a requester; a newer request of the same requester replaces its
    /// waiting one.
    /// </summary>
    internal void Request(PhotoShootRequester requester, int size, bool urgent, Action<Texture2D> onDone)
    {
        Cancel(requester);
        PhotoRequest request = new PhotoRequest
        {
            requester = requester,
            size = Mathf.Max(1, size),
            onDone = onDone
        };
        if (urgent)
        {
            _queue.AddFirst(request);
        }
        else
        {
            _queue.AddLast(request);
        }
    }

    /// <summary>
    /// Drops the waiting request of a requester, if any.
    /// </summary>
    internal void Cancel(PhotoShootRequester requester)
    {
        LinkedListNode<PhotoRequest> node = _queue.First;
        while (node != null)
        {
            LinkedListNode<PhotoRequest> next = node.Next;
            if (node.Value.requester == requester)
            {
                _queue.Remove(node);
            }
            node = next;
        }
    }

    void Update()
    {
        for (int i = 0; i < PHOTOS_PER_FRAME && _queue.Count > 0; i++)
        {
            PhotoRequest request = _queue.First.Value;
            _queue.RemoveFirst();
            // A requester destroyed while waiting gets no picture.
            if (request.requester == null)
            {
                continue;
            }
            Texture2D photo = new Texture2D(request.size, request.size);
            if (request.onDone != null)
            {
                request.onDone(photo);
            }
        }
    }
}
