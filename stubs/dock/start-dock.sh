#!/bin/sh
# Stands in for the dock (a device reached by SSH): starts Debian's sshd on 127.0.0.1:2222 only,
# with password login for the local account wifidock (password wifidock) and dock.sh as the
# forced command. Idempotent; run as root; needs no network. State dir: $DOCK_STATE
# (default /tmp/wifidock-dock). Root's own keys and password are never touched.
set -e
here=$(cd "$(dirname "$0")" && pwd)
state="${DOCK_STATE:-/tmp/wifidock-dock}"
run=/tmp/wifidock-sshd
[ -x /usr/sbin/sshd ] || { echo "[ERR] /usr/sbin/sshd missing: apt-get install -y openssh-server" >&2; exit 1; }

if ! id wifidock >/dev/null 2>&1; then
    useradd -m -s /bin/sh wifidock
    echo 'wifidock:wifidock' | chpasswd
fi
ssh-keygen -A >/dev/null
mkdir -p /run/sshd "$run" "$state"
chmod 777 "$state"

# The script must be readable by the dock account; a checkout it cannot reach gets a copy.
script="$here/dock.sh"
if ! runuser -u wifidock -- test -r "$script"; then
    cp -f "$script" "$run/dock.sh"; chmod 755 "$run/dock.sh"; script="$run/dock.sh"
fi

if [ -f "$run/sshd.pid" ] && kill -0 "$(cat "$run/sshd.pid")" 2>/dev/null; then
    echo "[INFO] dock stand-in already running (pid $(cat "$run/sshd.pid"))"
    exit 0
fi
cat > "$run/sshd_config" <<CONF
ListenAddress 127.0.0.1:2222
PidFile $run/sshd.pid
PasswordAuthentication yes
KbdInteractiveAuthentication no
PubkeyAuthentication no
PermitRootLogin no
UsePAM no
AllowUsers wifidock
AllowTcpForwarding no
X11Forwarding no
ForceCommand $script
SetEnv DOCK_STATE=$state
CONF
/usr/sbin/sshd -f "$run/sshd_config" -E "$run/sshd.log"
for i in 1 2 3 4 5 6 7 8 9 10; do
    [ -f "$run/sshd.pid" ] && break
    sleep 0.2
done
echo "[INFO] dock stand-in listening on 127.0.0.1:2222 (pid $(cat "$run/sshd.pid"), state $state)"
