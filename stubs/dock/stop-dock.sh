#!/bin/sh
# Stands in for the dock (a device reached by SSH): stops the sshd that start-dock.sh started.
pidfile=/tmp/wifidock-sshd/sshd.pid
if [ -f "$pidfile" ] && kill "$(cat "$pidfile")" 2>/dev/null; then
    echo "[INFO] dock stand-in stopped"
fi
rm -f "$pidfile"
