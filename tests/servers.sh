#!/bin/bash
# Starts the servers the tests use, on 127.0.0.1, with their files and pid files in folder $1:
# FTP (pyftpdlib) on 2221, SOCKS (dante) on 1080 (no auth) and 1081 (user/password),
# HTTP CONNECT (tinyproxy) on 8888 (no auth) and 8889 (Basic auth).
D=$1; mkdir -p "$D/ftp"
# proxies are skipped for loopback names: the proxy tests name the FTP server by this alias
grep -q "ftp.lsp.test" /etc/hosts || echo "127.0.0.1 ftp.lsp.test" >> /etc/hosts
/usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p 2221 -w -d "$D/ftp" -u test -P test -r 30000-30200 > "$D/ftp.log" 2>&1 & echo $! > "$D/ftp.pid"
# dante checks user/password against the system's users
id socksuser >/dev/null 2>&1 || { useradd -M -s /usr/sbin/nologin socksuser && echo socksuser:sockspass | chpasswd; } 2>/dev/null
for m in "1080 none" "1081 username"; do set -- $m
cat > "$D/danted$1.conf" <<CONF
logoutput: $D/danted$1.log
internal: 127.0.0.1 port = $1
external: 127.0.0.1
clientmethod: none
socksmethod: $2
user.privileged: root
user.unprivileged: nobody
client pass { from: 127.0.0.0/8 to: 0.0.0.0/0 }
socks pass {
  from: 127.0.0.0/8 to: 0.0.0.0/0
  command: connect bind bindreply
  log: connect
}
CONF
/usr/sbin/danted -f "$D/danted$1.conf" -p "$D/danted$1.pid" -D >/dev/null 2>&1
done
for m in "8888" "8889 BasicAuth proxyuser proxypass"; do set -- $m; p=$1; shift
printf 'Port %s\nListen 127.0.0.1\nTimeout 60\nAllow 127.0.0.1\nPidFile "%s"\nLogFile "%s"\n%s\n' $p "$D/tinyproxy$p.pid" "$D/tinyproxy$p.log" "$*" > "$D/tinyproxy$p.conf"
tinyproxy -c "$D/tinyproxy$p.conf"
done
for i in $(seq 50); do (echo > /dev/tcp/127.0.0.1/2221) 2>/dev/null && break; sleep 0.1; done
